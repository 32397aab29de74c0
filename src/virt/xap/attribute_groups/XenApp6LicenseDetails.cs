/*
 * Gathers the license details attribute group for one XenApp subnode. After a blank-key check and
 * the connectivity call, it runs three PowerShell commands: the server named by the key, the farm
 * and the licensing counter query. Server and farm keep their first output object as a dictionary;
 * the licensing counters keep every object. The mapper builds the returned data from these results
 * and the key.
 */
using System.Management.Automation;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using com.ibm.taltavel.agent.valmenia.virt.xap.mappers;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6LicenseDetails : IDataGatherer, IAttributeGroup
    {
        private readonly IXapCaller _xapCaller;
        private readonly IXenApp6LicenseDetailsMapper _mapper;
        private readonly ICommandFactory _commandFactory;
        private readonly IPowerShellPropertiesExtractor _powerShellPropertiesExtractor;
        private readonly IApplicationLogger _applicationLogger;
        
        [Inject]
        public XenApp6LicenseDetails(IXapCaller xapCaller, IXenApp6LicenseDetailsMapper mapper, ICommandFactory commandFactory,IPowerShellPropertiesExtractor powerShellPropertiesExtractor, IApplicationLogger applicationLogger) 
        {
            _xapCaller = xapCaller;
            _mapper = mapper;
            _commandFactory = commandFactory;
            _powerShellPropertiesExtractor = powerShellPropertiesExtractor;
            _applicationLogger = applicationLogger;
        }

        public string getName()
        {
            return "XenApp_License_Details";
        }

        public int getVersion()
        {
            return 1;
        }

        public int getHandle()
        {
            return Handles.XEN_APP_6_LICENSE_DETAILS;
        }
        
        public IAttributeGroupData gatherData(string subnodeKey,IDataGatheringRunState dataGatheringRunState)
        {
            // Null, empty or whitespace-only keys throw DataGatheringException before any command
            // runs.
            if (string.IsNullOrWhiteSpace(subnodeKey))
            {
                throw new DataGatheringException("Subnode received request with empty subnodeKey.");
            }

            _applicationLogger.debug($"XenApp6LicenseDetails.gatherData({subnodeKey})");

            // Must precede the queries, which only run if this call returns normally.
            _xapCaller.CheckConnectivity(_commandFactory.Metaframe(),_powerShellPropertiesExtractor);

            // Arguments run left to right: server, farm, then licensing counters; the counter
            // command takes no subnode key, and its output keeps every object through extractAll.
            return _mapper.map(subnodeKey, _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.XaServer(subnodeKey), false)),
                _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.Farm(), false)), _powerShellPropertiesExtractor.extractAll(_xapCaller.CallPowershell(_commandFactory.GetLicensingCounter(), false)));
        }
    }
}
