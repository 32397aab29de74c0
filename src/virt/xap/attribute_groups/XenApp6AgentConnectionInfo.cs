/*
 * Gathers agent connection info for the top-level node. It ignores the subnode key except in its
 * debug log, and skips both the blank-key check and the connectivity call that the subnode
 * gatherers make. It reads the host name first, then runs the snap-in query to set an installed
 * flag. It then queries the Metaframe server for that host name and the farm, and hands everything
 * to the mapper.
 */
using System.Linq;
using System.Management.Automation;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using com.ibm.taltavel.agent.valmenia.virt.xap.mappers;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6AgentConnectionInfo : IDataGatherer, IAttributeGroup
    {
        private readonly IXapCaller _xapCaller;
        private readonly IXenApp6AgentConnectionInfoMapper _mapper;
        private readonly ICommandFactory _commandFactory;
        private readonly IApplicationLogger _applicationLogger;
        private readonly IPowerShellPropertiesExtractor _powerShellPropertiesExtractor;

        [Inject]
        public XenApp6AgentConnectionInfo(IXapCaller xapCaller, IXenApp6AgentConnectionInfoMapper mapper, ICommandFactory commandFactory, IPowerShellPropertiesExtractor powerShellPropertiesExtractor, IApplicationLogger applicationLogger)
        {
            _xapCaller = xapCaller;
            _mapper = mapper;
            _commandFactory = commandFactory;
            _powerShellPropertiesExtractor = powerShellPropertiesExtractor;
            _applicationLogger = applicationLogger;
        }

        public string getName()
        {
            return "XenApp_Agent_Connection_Info";
        }

        public int getVersion()
        {
            return 1;
        }

        public int getHandle()
        {
            return Handles.XEN_APP_6_AGENT_CONNECTION_INFO;
        }

        /// <summary>
        /// No guard on the key: a null or empty value is only written to the debug log.
        /// </summary>
        public IAttributeGroupData gatherData(string thisSubnodeKeyIsNotUsedItIsATopLevelNode, IDataGatheringRunState dataGatheringRunState)
        {
            _applicationLogger.debug($"XenApp6AgentConnectionInfo.gatherData({thisSubnodeKeyIsNotUsedItIsATopLevelNode})");
            
            var callPowershellResults = _xapCaller.CallPowershell(_commandFactory.GetHostname(), false);
            // The host name is the string form of the first output object; with no output,
            // FirstOrDefault gives null, and that null is then passed to MetaframeServer and the
            // mapper.
            var hostname = callPowershellResults.Select(name => name.ToString()).FirstOrDefault();
            
            var snapinInformation = _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.GetSnapins(), false));
            // The flag is the string "True" or "False", not a bool: a first snap-in object with 4
            // properties (Count 4) gives "True", an empty dictionary leaves "False".
            var snapinInstalled = "False";
            if (snapinInformation.Count > 0)
            {
                snapinInstalled = "True";
            }
            
            // Arguments run left to right, so the Metaframe server query for the host name
            // precedes the farm query.
            return _mapper.map(hostname, _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.MetaframeServer(hostname), false)),
                _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.Farm(), false)), snapinInstalled);
        }
    }
}
