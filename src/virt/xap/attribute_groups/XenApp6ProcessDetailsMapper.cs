/*
 * Converts a server's process list into monitoring data with one record per process. For each
 * process dictionary, the map method takes a fresh record and writes the server, farm and zone
 * identity strings. It lets the record helper append its baseline, then adds the process name,
 * ids, account, status, creation date and the CPU, memory and paging figures in a fixed order.
 * Each record is kept only if the helper says it holds more than its essential attributes. The
 * returned container may therefore hold fewer records than there are processes, and it holds none
 * when the collection is empty.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;
using System;
using System.Collections.Generic;
namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6ProcessDetailsMapper : IXenApp6ProcessDetailsMapper
    {
        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;
        private readonly IAttributeGroupRecordHelper _attributeGroupRecordHelper;

        /// <summary>
        /// Ninject supplies these four dependencies; the constructor only stores them.
        /// </summary>
        [Inject]
        public XenApp6ProcessDetailsMapper(IAttributeGroupDataProvider attributeGroupDataProvider, IAttributeGroupRecordProvider attributeGroupRecordProvider, IApplicationLogger applicationLogger, IAttributeGroupRecordHelper attributeGroupRecordHelper)
        {
            _attributeGroupDataProvider = attributeGroupDataProvider;
            _attributeGroupRecordProvider = attributeGroupRecordProvider;
            _applicationLogger = applicationLogger;
            _attributeGroupRecordHelper = attributeGroupRecordHelper;
        }

        /// <summary>
        /// The hostname feeds the debug trace only. The server and farm dictionaries are read again
        /// for every process, so each record repeats the same identity values.
        /// </summary>
        public IAttributeGroupData map(
            string hostname,
            Dictionary<String, object> serverDictionary,
            Dictionary<String, object> farmDictionary,
            System.Collections.ObjectModel.Collection<Dictionary<String, object>> processDetailsDictionaryCollection)
        {
            _applicationLogger.debug(String.Format("XenApp6ProcessDetailsMapper.map({0})", hostname));
            IAttributeGroupData agd = _attributeGroupDataProvider.get();
            foreach (Dictionary<String, object> processDetailsDictionary in processDetailsDictionaryCollection)
            {
                // A new record is taken for each process, so values never carry over from one
                // process to the next.
                IAttributeGroupRecord agr = _attributeGroupRecordProvider.get();
                agr.addString(serverDictionary.SafelyGet("ServerName"));
                agr.addString(farmDictionary.SafelyGet("FarmName"));
                agr.addString(serverDictionary.SafelyGet("ZoneName"));
                _attributeGroupRecordHelper.AddBaseline(agr);
                // Fields are added in one fixed sequence, choosing addString or addNumber per
                // field; CreationDate goes in as a string rather than a number.
                agr.addString(processDetailsDictionary.SafelyGet("Name"));
                agr.addNumber(processDetailsDictionary.SafelyGet("ProcessId"));
                agr.addNumber(processDetailsDictionary.SafelyGet("SessionId"));
                agr.addString(processDetailsDictionary.SafelyGet("AccountDisplayName"));
                agr.addString(processDetailsDictionary.SafelyGet("Status"));
                agr.addString(processDetailsDictionary.SafelyGet("CreationDate"));
                agr.addNumber(processDetailsDictionary.SafelyGet("UserModeTime"));
                agr.addNumber(processDetailsDictionary.SafelyGet("KernelModeTime"));
                agr.addNumber(processDetailsDictionary.SafelyGet("Priority"));
                agr.addNumber(processDetailsDictionary.SafelyGet("PeakVirtualSize"));
                agr.addNumber(processDetailsDictionary.SafelyGet("VirtualSize"));
                agr.addNumber(processDetailsDictionary.SafelyGet("PageFaults"));
                agr.addNumber(processDetailsDictionary.SafelyGet("PeakWorkingSetSize"));
                agr.addNumber(processDetailsDictionary.SafelyGet("WorkingSetSize"));
                agr.addNumber(processDetailsDictionary.SafelyGet("QuotaPeakPagedPoolUsage"));
                agr.addNumber(processDetailsDictionary.SafelyGet("QuotaPagedPoolUsage"));
                agr.addNumber(processDetailsDictionary.SafelyGet("QuotaPeakNonPagedPoolUsage"));
                agr.addNumber(processDetailsDictionary.SafelyGet("PageFileUsage"));
                agr.addNumber(processDetailsDictionary.SafelyGet("PrivatePageCount"));
                agr.addNumber(processDetailsDictionary.SafelyGet("PercentCpuLoad"));
                // Filtering happens per process, so a process dictionary that yields only
                // essential attributes is dropped without affecting the others.
                if (_attributeGroupRecordHelper.ContainsMoreThanEssentialAttributes(agr))
                {
                    agd.add(agr);
                }
            }

            return agd;
        }
    }
}
