/*
 * Collects the XenApp_Other_Services_Status group for one subnode. gatherData validates the key,
 * logs, probes connectivity with the Metaframe command, then runs the server, farm and
 * service-list PowerShell commands. The server and farm outputs are each reduced to a single
 * property dictionary, and the service list to one dictionary per returned object. All of them go
 * to the mapper together with the key.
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
    public class XenApp6OtherServicesStatus : IDataGatherer
    {
        private readonly IXenApp6OtherServicesStatusMapper _mapper;
        private readonly IXapCaller _xapCaller;
        private readonly ICommandFactory _commandFactory;
        private readonly IPowerShellPropertiesExtractor _powerShellPropertiesExtractor;
        private readonly IApplicationLogger _applicationLogger;

        /// <summary>
        /// Ninject injects the five collaborators once; they are kept read-only and reused by every
        /// gatherData call.
        /// </summary>
        [Inject]
        public XenApp6OtherServicesStatus(
            IXapCaller xapCaller, 
            IXenApp6OtherServicesStatusMapper mapper, 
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

        public string getName()
        {
            return "XenApp_Other_Services_Status";
        }

        public int getVersion()
        {
            return 1;
        }

        public int getHandle()
        {
            return Handles.XEN_APP_6_OTHER_SERVICES_STATUS;
        }

        public IAttributeGroupData gatherData(string subnodeKey, IDataGatheringRunState dataGatheringRunState)
        {
            // A null, empty or whitespace key throws DataGatheringException before anything is
            // logged or run.
            if (string.IsNullOrWhiteSpace(subnodeKey))
            {
                throw new DataGatheringException("Subnode received request with empty subnodeKey.");
            }
            // The connectivity probe follows this log line and runs ahead of all three data
            // queries.
            _applicationLogger.debug(string.Format("XenApp6OtherServicesStatus.gatherData({0})", subnodeKey));

            // testing connectivity
            
            _xapCaller.CheckConnectivity(_commandFactory.Metaframe(), _powerShellPropertiesExtractor);
            
            Dictionary<string, object> xaServerResult = _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.XaServer(subnodeKey)));
            Dictionary<string, object> xaFarmResult = _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.Farm()));
            // The service command takes no subnode key. extractAll keeps every returned object,
            // unlike the single-dictionary server and farm results.
            Collection<Dictionary<string, object>> servicesResult = _powerShellPropertiesExtractor.extractAll(_xapCaller.CallPowershell(_commandFactory.GetService()));

            // The key, both single dictionaries and the service collection reach the mapper in
            // this order.
            return _mapper.map(subnodeKey, xaServerResult, xaFarmResult, servicesResult);
        }
    }
}
