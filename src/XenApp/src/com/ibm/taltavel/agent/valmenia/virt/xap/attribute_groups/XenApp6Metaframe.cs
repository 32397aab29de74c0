/*
 * Builds the XenApp_Metaframe attribute group row for one subnode from three PowerShell commands.
 * The command factory builds each command, the caller runs it, and the properties extractor
 * reduces its output to one property dictionary. The mapper then combines the three dictionaries
 * with the subnode key. Apart from the injected collaborators, which the constructor sets once, no
 * state is shared between calls.
 */
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.mappers;

using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using System.Collections.Generic;
using Ninject;

namespace XenApp.src.com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6Metaframe : IDataGatherer
    {
        private readonly IXapCaller _xapCaller;
        private readonly IXenApp6MetaframeMapper _mapper;
        private readonly ICommandFactory _commandFactory;
        private readonly IPowerShellPropertiesExtractor _powerShellPropertiesExtractor;
        private readonly IApplicationLogger _applicationLogger;

        /// <summary>
        /// Ninject picks this constructor; the five collaborators are stored as given and read by
        /// gatherData on every request.
        /// </summary>
        [Inject]
        public XenApp6Metaframe(
            IXapCaller xapCaller, 
            IXenApp6MetaframeMapper mapper, 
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
            return "XenApp_Metaframe";
        }

        public int getVersion()
        {
            return 1;
        }

        public int getHandle()
        {
            return Handles.XEN_APP_6_METAFRAME;
        }

        public IAttributeGroupData gatherData(string subnodeKey, IDataGatheringRunState dataGatheringRunState)
        {
            // Null, empty or whitespace-only keys are rejected before any logging or PowerShell
            // call runs.
            if (string.IsNullOrWhiteSpace(subnodeKey))
            {
                throw new DataGatheringException("Subnode received request with empty subnodeKey.");
            }
            _applicationLogger.debug(string.Format("XenApp6Metaframe.gatherData({0})", subnodeKey));

            // Only the server command takes the subnode key; the farm and Metaframe commands take
            // no arguments. No CheckConnectivity step runs before these queries.
            Dictionary<string, object> xaServerResult = _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.XaServer(subnodeKey)));
            Dictionary<string, object> xaFarmResult = _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.Farm()));
            Dictionary<string, object> metaframeResult = _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.Metaframe()));

            // The mapper receives the key and the server, farm and Metaframe dictionaries in this
            // positional order.
            return _mapper.map(subnodeKey, xaServerResult, xaFarmResult, metaframeResult);
        }
    }
}
