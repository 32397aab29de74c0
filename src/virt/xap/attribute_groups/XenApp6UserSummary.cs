/*
 * Gathers the user summary for one XenApp 6 server, named by the subnode key. gatherData checks
 * connectivity, runs PowerShell queries for that server, the farm and the server's sessions, and
 * passes the key and the three extracted results to the mapper, whose output it returns. The name,
 * version and handle are fixed values that identify this attribute group. The collaborators are
 * injected once and held in read-only fields, so the class keeps no per-call state of its own.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;
using System;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6UserSummary : IDataGatherer, IAttributeGroup
    {
        private readonly IXapCaller _xapCaller;
        private readonly IXenApp6UserSummaryMapper _mapper;
        private readonly ICommandFactory _commandFactory;
        private readonly IPowerShellPropertiesExtractor _powerShellPropertiesExtractor;
        private readonly IApplicationLogger _applicationLogger;

        /// <summary>
        /// Ninject selects this constructor. Each dependency is stored as given, with no null
        /// checks here.
        /// </summary>
        [Inject]
        public XenApp6UserSummary(
            IXapCaller xapCaller, 
            IXenApp6UserSummaryMapper mapper, 
            ICommandFactory commandFactory,
            IPowerShellPropertiesExtractor powerShellPropertiesExtractor,
            IApplicationLogger applicationLogger)
        {
            _xapCaller = xapCaller;
            _mapper = mapper;
            _commandFactory = commandFactory;
            _powerShellPropertiesExtractor = powerShellPropertiesExtractor;
            _applicationLogger = applicationLogger;
        }

        public String getName()
        {
            return "XenApp_User_Summary";
        }

        public int getVersion()
        {
            return 1;
        }

        public int getHandle()
        {
            return Handles.XEN_APP_6_USER_SUMMARY;
        }

        public IAttributeGroupData gatherData(String subnodeKey, IDataGatheringRunState dataGatheringRunState)
        {
            // A blank key is rejected before any logging or PowerShell call, because the key names
            // the server in both the server query and the session query.
            if (string.IsNullOrWhiteSpace(subnodeKey))
            {
                throw new DataGatheringException("Subnode received request with empty Subnode key.");
            }
            _applicationLogger.debug(String.Format("XenApp6UserSummary.gatherData({0})", subnodeKey));
            // The connectivity check, using the Metaframe command and the same extractor, runs
            // before any of the three data queries.
            _xapCaller.CheckConnectivity(_commandFactory.Metaframe(), _powerShellPropertiesExtractor);
            // Arguments are evaluated left to right, so the server, farm and session commands run
            // in that order. The server and the farm are single objects, so only the first
            // extracted item of each is kept. Sessions can be many, so all items are extracted,
            // with an empty default.
            return _mapper.map
            (
                subnodeKey,
                _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.XaServer(subnodeKey), false)),
                _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.Farm(), false)),
                _powerShellPropertiesExtractor.extractAllWithEmptyDefault(_xapCaller.CallPowershell(_commandFactory.XaSession(subnodeKey), false))
            );
        }
    }
}
