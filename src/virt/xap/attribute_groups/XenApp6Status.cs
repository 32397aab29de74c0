/*
 * Builds the XenApp_Status group for one subnode from ten PowerShell queries and four executable
 * runs. Seven of the queries take the subnode key. Single-record results go through extractFirst,
 * the CPU counters through extractAll, and the session and ICA queries through
 * extractAllWithEmptyDefault. Executable results are passed on untouched, and all fourteen results
 * plus the key go to the mapper in one positional call.
 */
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.mappers;

using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using com.ibm.taltavel.agent.valmenia.virt.xap.mappers;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6Status : IDataGatherer
    {
        private readonly IXenApp6StatusMapper mapper;
        private readonly IXapCaller xapCaller;
        private readonly ICommandFactory commandFactory;
        private readonly IPowerShellPropertiesExtractor powerShellPropertiesExtractor;
        private readonly IApplicationLogger _applicationLogger;

        /// <summary>
        /// This constructor has no Inject attribute; the five collaborators are stored once and
        /// read by every call.
        /// </summary>
        public XenApp6Status(
            IXapCaller xapCaller, 
            IXenApp6StatusMapper mapper, 
            ICommandFactory commandFactory, 
            IPowerShellPropertiesExtractor powerShellPropertiesExtractor, 
            IApplicationLogger applicationLogger)
        {
            this.mapper = mapper;
            this.xapCaller = xapCaller;
            this.commandFactory = commandFactory;
            this.powerShellPropertiesExtractor = powerShellPropertiesExtractor;
            _applicationLogger = applicationLogger;
        }

        public string getName()
        {
            return "XenApp_Status";
        }
        
        public int getVersion()
        {
            return 1;
        }

        public int getHandle()
        {
            return Handles.XEN_APP_6_STATUS;
        }

        public IAttributeGroupData gatherData(string subnodeKey, IDataGatheringRunState dataGatheringRunState)
        {
            // Null, empty or whitespace keys throw DataGatheringException before any query or
            // executable runs.
            if (string.IsNullOrWhiteSpace(subnodeKey))
            {
                throw new DataGatheringException("Subnode received request with empty subnodeKey.");
            }
            _applicationLogger.debug(string.Format("XenApp6Status.gatherData({0})", subnodeKey));

            // No separate CheckConnectivity step runs here. Instead, the Metaframe command is one
            // of the data queries, and its first result is passed on as mfResult.
            var msResult = powerShellPropertiesExtractor.extractFirst(xapCaller.CallPowershell(commandFactory.MetaframeServer(subnodeKey)));
            var memoryUsedResult = powerShellPropertiesExtractor.extractFirst(xapCaller.CallPowershell(commandFactory.MemoryUsed()));                    
            var osMemFreeResult = powerShellPropertiesExtractor.extractFirst(xapCaller.CallPowershell(commandFactory.OperatingSystemMemoryAndUptime(subnodeKey)));
            var mfResult = powerShellPropertiesExtractor.extractFirst(xapCaller.CallPowershell(commandFactory.Metaframe()));
            var xaServerLoadResult = powerShellPropertiesExtractor.extractFirst(xapCaller.CallPowershell(commandFactory.XaServerLoadEvaluator(subnodeKey)));
            // The CPU counter query takes no subnode key, and extractAll keeps every returned
            // object.
            var cpuCounterResult = powerShellPropertiesExtractor.extractAll(xapCaller.CallPowershell(commandFactory.CpuUsageCounter()));
            // The explicit, anonymous and down session queries and the ICA session query each take
            // the subnode key and go through extractAllWithEmptyDefault.
            var msess = powerShellPropertiesExtractor.extractAllWithEmptyDefault(xapCaller.CallPowershell(commandFactory.MetaframeSessionExplicit(subnodeKey)));
            var msessAnon = powerShellPropertiesExtractor.extractAllWithEmptyDefault(xapCaller.CallPowershell(commandFactory.MetaframeSessionAnonymous(subnodeKey)));
            var msessDown = powerShellPropertiesExtractor.extractAllWithEmptyDefault(xapCaller.CallPowershell(commandFactory.MetaframeSessionDown(subnodeKey)));
            var icaSessions = powerShellPropertiesExtractor.extractAllWithEmptyDefault(xapCaller.CallPowershell(commandFactory.IcaSessionDetails(subnodeKey)));

            // The four executables run one after another, after all the PowerShell queries.
            // CallExecutable gets 15000 for the ICA listener check and 5000 for each of the other
            // three.
            var icaListenerResult = xapCaller.CallExecutable(commandFactory.Executable_ICAListener(), 15000);
            var imaTestResult = xapCaller.CallExecutable(commandFactory.Executable_IMATest(), 5000);
            var requestTicketResult = xapCaller.CallExecutable(commandFactory.Executable_RequestTicket(), 5000);
            var checkTermSvrResult = xapCaller.CallExecutable(commandFactory.Executable_CheckTermSrv(), 5000);

            // Arguments are positional, so reordering any of the fourteen results, here or in the
            // mapper, would feed data into the wrong fields.
            return mapper.map(subnodeKey, 
                msResult,
                memoryUsedResult,
                osMemFreeResult,
                mfResult, 
                xaServerLoadResult, 
                cpuCounterResult, 
                msess, 
                msessAnon, 
                msessDown,
                icaSessions,
                icaListenerResult, 
                imaTestResult, 
                requestTicketResult, 
                checkTermSvrResult
                );
        }

    }
}
