/*
 * Gathers XenApp_User_Details for one subnode. After checking the key, logging and probing
 * connectivity with the Metaframe command, it fetches server and farm property dictionaries, the
 * subnode's sessions and the session process list, which passes through the CPU helper. It also
 * fetches ICA session details and operating system memory data. The key and all six results then
 * go to the mapper, and the injected collaborators are shared across calls.
 */
using System.Collections.Concurrent;

using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.mappers;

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
    public class XenApp6UserDetails : IDataGatherer
    {
        private readonly IXapCaller xapCaller;
        private readonly IXenApp6UserDetailsMapper mapper;
        private readonly ICommandFactory commandFactory;
        private readonly IPowerShellPropertiesExtractor powerShellPropertiesExtractor;
        private readonly IApplicationLogger _applicationLogger;
        private readonly IAddCpuToProcessDictionaries _addCpuToProcessDictionaries;

        /// <summary>
        /// This constructor is the only one and has no Inject attribute; all six collaborators are
        /// kept read-only.
        /// </summary>
        public XenApp6UserDetails(
            IXapCaller xapCaller, 
            IXenApp6UserDetailsMapper mapper, 
            ICommandFactory commandFactory, 
            IPowerShellPropertiesExtractor powerShellPropertiesExtractor,
            IApplicationLogger applicationLogger,
            IAddCpuToProcessDictionaries addCpuToProcessDictionaries)
        {
            this.xapCaller = xapCaller;
            this.mapper = mapper;
            this.commandFactory = commandFactory;
            this.powerShellPropertiesExtractor = powerShellPropertiesExtractor;
            _applicationLogger = applicationLogger;
            _addCpuToProcessDictionaries = addCpuToProcessDictionaries;
        }

        public string getName()
        {
            return "XenApp_User_Details";
        }

        public int getVersion()
        {
            return 1;
        }

        public int getHandle()
        {
            return Handles.XEN_APP_6_USER_DETAILS;
        }

        public IAttributeGroupData gatherData(string subnodeKey, IDataGatheringRunState dataGatheringRunState)
        {
            // Null, empty or whitespace keys throw DataGatheringException before logging or any
            // command.
            if (string.IsNullOrWhiteSpace(subnodeKey)) throw new DataGatheringException("Subnode received request with empty subnodeKey.");
            // The connectivity probe follows this log line and comes before every data query.
            _applicationLogger.debug(string.Format("XenApp6UserDetails.gatherData({0})", subnodeKey));

            // testing connectivity
            xapCaller.CheckConnectivity(commandFactory.Metaframe(), powerShellPropertiesExtractor);
            
            Dictionary<string, object> xaServerResult = powerShellPropertiesExtractor.extractFirst(xapCaller.CallPowershell(commandFactory.XaServer(subnodeKey)));
            Dictionary<string, object> xaFarmResult = powerShellPropertiesExtractor.extractFirst(xapCaller.CallPowershell(commandFactory.Farm()));
            // The session and ICA queries take the subnode key. The session, process and ICA lists
            // all use extractAllWithEmptyDefault.
            Collection<Dictionary<string, object>> xaSessionResult = powerShellPropertiesExtractor.extractAllWithEmptyDefault(xapCaller.CallPowershell(commandFactory.XaSession(subnodeKey)));
            // The process command itself takes no key; the key goes to AddCpu, and its returned
            // collection is what the mapper gets.
            Collection<Dictionary<string, object>> processResult = _addCpuToProcessDictionaries.AddCpu(
                powerShellPropertiesExtractor.extractAllWithEmptyDefault(xapCaller.CallPowershell(commandFactory.SessionProcess())),
                subnodeKey);
            Collection<Dictionary<string, object>> icaResult = powerShellPropertiesExtractor.extractAllWithEmptyDefault(xapCaller.CallPowershell(commandFactory.IcaSessionDetails(subnodeKey)));
            Dictionary<string, object> osMemResult = powerShellPropertiesExtractor.extractFirst(xapCaller.CallPowershell(commandFactory.OperatingSystemMemoryAndUptime(subnodeKey)));

            // The mapper's parameters are positional, so this order must match its signature.
            return mapper.map(subnodeKey, xaServerResult, xaFarmResult, xaSessionResult, processResult, icaResult, osMemResult);
        }
    }
}
