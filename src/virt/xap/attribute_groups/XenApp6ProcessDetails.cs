/*
 * Gathers XenApp_Process_Details for one subnode. After validating the key, logging and probing
 * connectivity with the Metaframe command, it fetches the server and farm property dictionaries
 * and the session process list. The CPU helper then adds to the process dictionaries for this
 * subnode, and everything is mapped into the attribute group. The injected constructor sets the
 * fields once, and every call reads them.
 */
using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6ProcessDetails : IDataGatherer
    {
        private readonly IXenApp6ProcessDetailsMapper mapper;
        private readonly IXapCaller xapCaller;
        private readonly ICommandFactory commandFactory;
        private readonly IPowerShellPropertiesExtractor powerShellPropertiesExtractor;
        private readonly IApplicationLogger _applicationLogger;
        /// <summary>
        /// Helper that takes the extracted process dictionaries and the subnode key, and returns
        /// the collection that is passed to the mapper.
        /// </summary>
        private readonly IAddCpuToProcessDictionaries _addCpuToProcessDictionaries;

        [Inject]
        public XenApp6ProcessDetails(
            IXapCaller xapCaller, 
            IXenApp6ProcessDetailsMapper mapper, 
            ICommandFactory commandFactory, 
            IPowerShellPropertiesExtractor powerShellPropertiesExtractor,
            IApplicationLogger applicationLogger,
            IAddCpuToProcessDictionaries addCpuToProcessDictionaries)
        {
            this.mapper = mapper;
            this.xapCaller = xapCaller;
            this.commandFactory = commandFactory;
            this.powerShellPropertiesExtractor = powerShellPropertiesExtractor;
            _applicationLogger = applicationLogger;
            _addCpuToProcessDictionaries = addCpuToProcessDictionaries;
        }

        public string getName()
        {
            return "XenApp_Process_Details";
        }

        public int getVersion()
        {
            return 1;
        }

        public int getHandle()
        {
            return Handles.XEN_APP_6_PROCESS_DETAILS;
        }

        public IAttributeGroupData gatherData(string subnodeKey, IDataGatheringRunState dataGatheringRunState)
        {
            // Null, empty or whitespace-only keys throw DataGatheringException before any command
            // runs.
            if (string.IsNullOrWhiteSpace(subnodeKey))
            {
                throw new DataGatheringException("Subnode received request with empty subnodeKey.");
            }

            _applicationLogger.debug(string.Format("XenApp6ProcessDetails.gatherData({0})", subnodeKey));
            // The probe runs before the data queries and uses the same Metaframe command the other
            // gatherers use.
            xapCaller.CheckConnectivity(commandFactory.Metaframe(), powerShellPropertiesExtractor);

            Dictionary<string, object> xaServerResult = powerShellPropertiesExtractor.extractFirst(xapCaller.CallPowershell(commandFactory.XaServer(subnodeKey)));
            Dictionary<string, object> xaFarmResult = powerShellPropertiesExtractor.extractFirst(xapCaller.CallPowershell(commandFactory.Farm()));
            
            // The session process command takes no subnode key; the key goes only to AddCpu, whose
            // result replaces the raw extracted list. This path uses extractAll, not
            // extractAllWithEmptyDefault.
            Collection<Dictionary<string, object>> sessionProcessResult = _addCpuToProcessDictionaries.AddCpu(
                powerShellPropertiesExtractor.extractAll(xapCaller.CallPowershell(commandFactory.SessionProcess())), 
                subnodeKey);

            // Arguments are positional, so their order must match the mapper's signature.
            return mapper.map(subnodeKey, 
                xaServerResult, 
                xaFarmResult, 
                sessionProcessResult
                );
        }
    }
}
