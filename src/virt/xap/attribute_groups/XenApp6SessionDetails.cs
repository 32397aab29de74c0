/*
 * Builds the XenApp_Session_Details group for one subnode. After validating the key, logging and
 * probing connectivity, gatherData fetches server, farm, session, session-process and operating
 * system memory data through PowerShell. The process list passes through the CPU helper and is
 * then folded into three per-session tallies keyed by SessionId text: process count, summed
 * PercentCpuLoad and summed WorkingSetSize. The mapper receives the raw results plus these
 * tallies, and nothing is kept between calls.
 */
using System;
using System.Collections.Concurrent;

using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.mappers;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;

using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ninject;
using System.Dynamic;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6SessionDetails : IDataGatherer
    {
        private readonly IXenApp6SessionDetailsMapper _mapper;
        private readonly IXapCaller _xapCaller;
        private readonly ICommandFactory _commandFactory;
        private readonly IPowerShellPropertiesExtractor _powerShellPropertiesExtractor;
        private readonly IApplicationLogger _applicationLogger;
        private readonly IAddCpuToProcessDictionaries _addCpuToProcessDictionaries;

        [Inject]
        public XenApp6SessionDetails(
            IXapCaller xapCaller, 
            IXenApp6SessionDetailsMapper mapper, 
            ICommandFactory commandFactory, 
            IPowerShellPropertiesExtractor powerShellPropertiesExtractor,
            IApplicationLogger applicationLogger,
            IAddCpuToProcessDictionaries addCpuToProcessDictionaries)
        {
            _xapCaller = xapCaller;
            _mapper = mapper;
            _commandFactory = commandFactory;
            _powerShellPropertiesExtractor = powerShellPropertiesExtractor;
            _applicationLogger = applicationLogger;
            _addCpuToProcessDictionaries = addCpuToProcessDictionaries;
        }

        public string getName()
        {
            return "XenApp_Session_Details";
        }

        public int getVersion()
        {
            return 1;
        }

        public int getHandle()
        {
            return Handles.XEN_APP_6_SESSION_DETAILS;
        }

        public IAttributeGroupData gatherData(string subnodeKey, IDataGatheringRunState dataGatheringRunState)
        {
            if (string.IsNullOrWhiteSpace(subnodeKey))
            {
                throw new DataGatheringException("Subnode received request with empty subnodeKey.");
            }
            _applicationLogger.debug(string.Format("XenApp6SessionDetails.gatherData({0})", subnodeKey));

            // testing connectivity
            _xapCaller.CheckConnectivity(_commandFactory.Metaframe(), _powerShellPropertiesExtractor);
            
            // All three tallies are local and keyed by the session ID string, so each call starts
            // from empty maps.
            Dictionary<string, double> cpuCounts = new Dictionary<string, double>();
            Dictionary<string, double> cpuAverage = new Dictionary<string, double>();
            Dictionary<string, double> processMemoryUse = new Dictionary<string, double>();

            Dictionary<string, object> xaServerResult = _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.XaServer(subnodeKey)));
            Dictionary<string, object> xaFarmResult = _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.Farm()));
            Collection<Dictionary<string, object>> xaSessionResult = _powerShellPropertiesExtractor.extractAll(_xapCaller.CallPowershell(_commandFactory.XaSession(subnodeKey)));
            // The process list uses extractAllWithEmptyDefault, while the session list above uses
            // extractAll.
            Collection<Dictionary<string, object>> xaSessionProcessResult = _powerShellPropertiesExtractor.extractAllWithEmptyDefault(_xapCaller.CallPowershell(_commandFactory.SessionProcess()));

            // AddCpu runs before the loop below, so the tallies are built from the dictionaries it
            // returns.
            xaSessionProcessResult = _addCpuToProcessDictionaries.AddCpu(xaSessionProcessResult, subnodeKey);

            Dictionary<string, object> osMemFreeResult = _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.OperatingSystemMemoryAndUptime(subnodeKey)));


            foreach (Dictionary<string, object> session in xaSessionProcessResult)
            {
                // string.Format turns a null value into an empty string, so a process without a
                // usable SessionId is skipped and counted nowhere.
                string sessionID = string.Format("{0}",DictionaryHelpers.SafelyGet(session, "SessionId"));
                if (string.IsNullOrEmpty(sessionID))
                {
                    continue;
                }
                
                // The count is taken before any value is parsed, so a process whose CPU or memory
                // value fails to convert is still counted. Example: processes in session "2" with
                // loads 10, 5 and 0 leave cpuCounts["2"] at 3 and cpuAverage["2"] at 15.
                DictionaryHelpers.SafelyIncrement(cpuCounts, sessionID, 1);
                try
                {
                    object percentCPU = DictionaryHelpers.SafelyGet(session, "PercentCpuLoad");
                    DictionaryHelpers.SafelyIncrement(cpuAverage, sessionID, Convert.ToDouble(percentCPU));
                }
                catch (Exception)
                {
                }
                // A separate try keeps a bad CPU value from blocking the memory sum, and a bad
                // memory value from blocking the CPU sum.
                try
                {
                    object workingSetSize = DictionaryHelpers.SafelyGet(session, "WorkingSetSize");
                    DictionaryHelpers.SafelyIncrement(processMemoryUse, sessionID, Convert.ToDouble(workingSetSize));
                }
                catch (Exception)
                {
                }               
            }

            // The raw xaSessionResult goes to the mapper alongside the three tallies and the
            // memory result.
            return _mapper.map(subnodeKey, xaServerResult, xaFarmResult, xaSessionResult, cpuCounts, cpuAverage, processMemoryUse, osMemFreeResult);
        }
    }
}
