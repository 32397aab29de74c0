/*
 * Gathers XenApp_Session_Summary for one subnode. It validates the key, logs and probes
 * connectivity with the Metaframe command. It then fetches the server and farm property
 * dictionaries and the session list for this subnode, and passes all three to the mapper with the
 * key.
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
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6SessionSummary : IDataGatherer
    {
        private readonly IXapCaller xapCaller;
        private readonly IXenApp6SessionSummaryMapper mapper;
        private readonly ICommandFactory commandFactory;
        private readonly IPowerShellPropertiesExtractor powerShellPropertiesExtractor;
        private readonly IApplicationLogger _applicationLogger;

        /// <summary>
        /// This constructor has no Inject attribute; the collaborators are stored once and shared
        /// by every gatherData call.
        /// </summary>
        public XenApp6SessionSummary(
            IXapCaller xapCaller, 
            IXenApp6SessionSummaryMapper mapper,
            ICommandFactory commandFactory, 
            IPowerShellPropertiesExtractor powerShellPropertiesExtractor, 
            IApplicationLogger applicationLogger)
        {
            this.xapCaller = xapCaller;
            this.mapper = mapper;
            this.commandFactory = commandFactory;
            this.powerShellPropertiesExtractor = powerShellPropertiesExtractor;
            _applicationLogger = applicationLogger;
        }

        public string getName()
        {
            return "XenApp_Session_Summary";
        }

        public int getVersion()
        {
            return 1;
        }

        public int getHandle()
        {
            return Handles.XEN_APP_6_SESSION_SUMMARY;
        }

        public IAttributeGroupData gatherData(string subnodeKey, IDataGatheringRunState dataGatheringRunState)
        {
            // Null, empty or whitespace keys throw DataGatheringException before logging or any
            // command.
            if (string.IsNullOrWhiteSpace(subnodeKey))
            {
                throw new DataGatheringException("Subnode received request with empty subnodeKey.");
            }
            _applicationLogger.debug(string.Format("XenApp6SessionSummary.gatherData({0})", subnodeKey));

            // The connectivity probe runs ahead of all three data queries.
            xapCaller.CheckConnectivity(commandFactory.Metaframe(), powerShellPropertiesExtractor);

            Dictionary<string, object> xaServerResult = powerShellPropertiesExtractor.extractFirst(xapCaller.CallPowershell(commandFactory.XaServer(subnodeKey)));
            Dictionary<string, object> xaFarmResult = powerShellPropertiesExtractor.extractFirst(xapCaller.CallPowershell(commandFactory.Farm()));
            // The server and session commands take the subnode key; the farm command does not. The
            // session list goes through extractAllWithEmptyDefault rather than extractAll.
            Collection<Dictionary<string, object>> xaSessionResult = powerShellPropertiesExtractor.extractAllWithEmptyDefault(xapCaller.CallPowershell(commandFactory.XaSession(subnodeKey)));

            // The mapper receives the key and the three results in this positional order.
            return mapper.map(subnodeKey, xaServerResult, xaFarmResult, xaSessionResult);
        }
    }
}
