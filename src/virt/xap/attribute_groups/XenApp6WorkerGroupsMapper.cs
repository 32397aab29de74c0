/*
 * Builds one attribute-group data object per call and appends one record for each worker group,
 * filling every record from the server and farm dictionaries shared by all rows plus that group's
 * own dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using com.ibm.taltavel.agent.valmenia.itm_core;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    /// <summary>
    /// One row a worker group of the server: the server, farm and zone, then the group's name,
    /// description, folder and member servers.
    /// </summary>
    public class XenApp6WorkerGroupsMapper : IXenApp6WorkerGroupsMapper
    {
        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;

        [Inject]
        public XenApp6WorkerGroupsMapper(IAttributeGroupDataProvider attributeGroupDataProvider, IAttributeGroupRecordProvider attributeGroupRecordProvider, IApplicationLogger applicationLogger)
        {
            _attributeGroupDataProvider = attributeGroupDataProvider;
            _attributeGroupRecordProvider = attributeGroupRecordProvider;
            _applicationLogger = applicationLogger;
        }

        public IAttributeGroupData map(string hostname, Dictionary<string, object> server,
            Dictionary<string, object> farm, Collection<Dictionary<string, object>> workerGroups)
        {
            _applicationLogger.debug(String.Format("XenApp6WorkerGroupsMapper.map({0})", hostname));
            IAttributeGroupData agd = _attributeGroupDataProvider.get();
            // An empty collection gives an empty data object, not null; a null collection throws
            // before any record is made.
            foreach (Dictionary<string, object> workerGroup in workerGroups)
            {
                IAttributeGroupRecord agr = _attributeGroupRecordProvider.get();
                // SafelyGet yields null for a missing key or a null dictionary, so an absent field
                // is passed on as null instead of throwing.
                agr.addString(server.SafelyGet("ServerName"));
                agr.addString(farm.SafelyGet("FarmName"));
                agr.addString(server.SafelyGet("ZoneName"));
                agr.addString(workerGroup.SafelyGet("WorkerGroupName"));
                agr.addString(workerGroup.SafelyGet("Description"));
                agr.addString(workerGroup.SafelyGet("FolderPath"));
                // The member servers go in as an array column and the six fields before them as
                // strings; the add order is the column order.
                agr.addArray(workerGroup.SafelyGet("ServerNames"));
                agd.add(agr);
            }
            return agd;
        }
    }
}
