/*
 * Publishes the list of XenApp 6 nodes as a discovery attribute group. getNodes runs a hostname
 * PowerShell command and turns each returned object into a string. gatherData passes that list to
 * the discovery mapper along with fixed affinity, type and version values.
 */
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.mappers;

using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using com.ibm.taltavel.agent.valmenia.virt.xap.mappers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ninject;
using System.Management.Automation;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6NodeDag : IDiscoveryAttributeGroup
    {
        private readonly IXapCaller _xapCaller;
        private readonly IXenApp6DiscoveryMapper _mapper;
        private readonly ICommandFactory _commandFactory;

        [Inject]
        public XenApp6NodeDag(
            IXapCaller xapCaller, 
            IXenApp6DiscoveryMapper mapper, 
            ICommandFactory commandFactory)
        {
            _xapCaller = xapCaller;
            _mapper = mapper;
            _commandFactory = commandFactory;
        }

        public string getName()
        {
            return "XenApp_6_nodes";
        }

        public int getVersion()
        {
            return 1;
        }
 
        public int getHandle()
        {
            return Handles.XEN_APP_6_NODE_DAG;
        }

        /// <summary>
        /// Both parameters are ignored, so every call returns the same node list whatever the
        /// subnode; the version goes to the mapper as the string "1".
        /// </summary>
        public IAttributeGroupData gatherData(string subnodeKey, IDataGatheringRunState dataGatheringRunState)
        {
            return _mapper.map(getNodes(), getAffinity(), getType(), getVersion().ToString());
        }

        public string getAffinity()
        {
            return "%IBM.KXAXA6";
        }

        public string getType()
        {
            return "XA6";
        }

        /// <summary>
        /// Runs on every gatherData call, so each discovery pass queries the hostnames afresh.
        /// </summary>
        public IEnumerable<string> getNodes()
        {
        	Collection<PSObject> hostnames = _xapCaller.CallPowershell(_commandFactory.GetHostname());
        	// Each PSObject becomes its ToString text. An empty result gives an empty list, and
        	// duplicate or blank names are kept as returned.
        	List<string> xa6nodes = hostnames.Select((PSObject hostname) => hostname.ToString()).ToList();
        	return xa6nodes;
        }
    }
}
