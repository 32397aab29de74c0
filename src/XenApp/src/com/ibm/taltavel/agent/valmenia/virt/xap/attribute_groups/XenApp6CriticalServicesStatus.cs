/*
 * Gathers the critical services status attribute group for one XenApp subnode. gatherData rejects
 * a blank subnode key and calls CheckConnectivity with the Metaframe command. It then runs three
 * PowerShell commands through the caller: one for the server named by the key, one for the farm
 * and one for the services. The command factory builds each command, the caller runs it, and the
 * properties extractor turns the output into dictionaries. Server and farm keep only the first
 * object, while the services keep every object. The mapper turns these into the returned data.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using com.ibm.taltavel.agent.valmenia.virt.xap;
using com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups;
using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;
using System.Management.Automation;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.mappers;

namespace XenApp.src.com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6CriticalServicesStatus : IDataGatherer, IAttributeGroup
    {
        private readonly IXenApp6CriticalServicesStatusMapper _mapper;
        private readonly IXapCaller _xapCaller;
        private readonly ICommandFactory _commandFactory;
        /// <summary>
        /// Shared by the connectivity check and every query below, where it turns PowerShell output
        /// into property dictionaries.
        /// </summary>
        private readonly IPowerShellPropertiesExtractor _powerShellPropertiesExtractor;
        private readonly IApplicationLogger _applicationLogger;

        [Inject]
        public XenApp6CriticalServicesStatus(IXapCaller xapCaller, IXenApp6CriticalServicesStatusMapper mapper, ICommandFactory commandFactory,IPowerShellPropertiesExtractor powerShellPropertiesExtractor, IApplicationLogger applicationLogger) 
        {
            _xapCaller = xapCaller;
            _mapper = mapper;
            _commandFactory = commandFactory;
            _powerShellPropertiesExtractor = powerShellPropertiesExtractor;
            _applicationLogger = applicationLogger;
        }

        public string getName()
        {
            return "XenApp_Critical_Services_Status";
        }

        public int getVersion()
        {
            return 1;
        }

        public int getHandle()
        {
            return Handles.XEN_APP_6_CRITICAL_SERVICES_STATUS;
        }
        
        public IAttributeGroupData gatherData(string subnodeKey,IDataGatheringRunState dataGatheringRunState)
        {
            // Null, empty or whitespace-only keys throw DataGatheringException before any
            // PowerShell command runs.
            if (string.IsNullOrWhiteSpace(subnodeKey))
            {
                throw new DataGatheringException("Subnode received request with empty subnodeKey.");
            }
            
            _applicationLogger.debug($"XenApp6CriticalServicesStatus.gatherData({subnodeKey})");

            // Runs before the three queries below, so none of them starts unless this call returns
            // without throwing.
            _xapCaller.CheckConnectivity(_commandFactory.Metaframe(),_powerShellPropertiesExtractor);

            // C# evaluates these arguments left to right, so the server, farm and service commands
            // run in that order; the service list keeps all output objects, not just the first,
            // and is the only argument not scoped by the subnode key or the farm.
            return _mapper.map(subnodeKey, _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.XaServer(subnodeKey), false)), _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.Farm(), false)), _powerShellPropertiesExtractor.extractAll(_xapCaller.CallPowershell(_commandFactory.GetService(), false)));
        }
        
    }
}
