/*
 * Gathers the application details attribute group for one XenApp subnode. After a blank-key check
 * and the connectivity call, it collects server, farm, server load, sessions, load evaluator and
 * application data through PowerShell. For each application that has a BrowserName, it runs one
 * more query for that application's load evaluator. Every application is paired with its
 * evaluator, or an empty dictionary, and the mapper gets these pairs with the other results.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using com.ibm.taltavel.agent.valmenia.virt.xap.mappers;
using Ninject;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{

    public class XenApp6ApplicationDetails : IDataGatherer, IAttributeGroup
    {
        private readonly IXenApp6ApplicationDetailsMapper _mapper;
        private readonly IXapCaller _xapCaller;
        private readonly ICommandFactory _commandFactory;
        private readonly IPowerShellPropertiesExtractor _powerShellPropertiesExtractor;
        private readonly IApplicationLogger _applicationLogger;

        [Inject]
        public XenApp6ApplicationDetails(IXapCaller xapCaller, IXenApp6ApplicationDetailsMapper mapper, ICommandFactory commandFactory, IPowerShellPropertiesExtractor powerShellPropertiesExtractor, IApplicationLogger applicationLogger)
        {
            _xapCaller = xapCaller;
            _mapper = mapper;
            _commandFactory = commandFactory;
            _powerShellPropertiesExtractor = powerShellPropertiesExtractor;
            _applicationLogger = applicationLogger;
        }

        public string getName()
        {
            return "XenApp_Application_Details";
        }

        public int getVersion()
        {
            return 1;
        }

        public int getHandle()
        {
            return Handles.XEN_APP_6_APPLICATION_DETAILS;
        }

        /// <summary>
        /// Calls are made in a fixed order: connectivity, six subnode-level queries, then one
        /// optional query per application.
        /// </summary>
        public IAttributeGroupData gatherData(string subnodeKey, IDataGatheringRunState dataGatheringRunState)
        {
            // A null, empty or whitespace-only key throws DataGatheringException before any
            // PowerShell call.
            if (string.IsNullOrWhiteSpace(subnodeKey))
            {
                throw new DataGatheringException("Subnode received request with empty subnodeKey.");
            }

            _applicationLogger.debug($"XenApp6ApplicationDetails.gatherData({subnodeKey})");

            _xapCaller.CheckConnectivity(_commandFactory.Metaframe(), _powerShellPropertiesExtractor);

            var server = _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.XaServer(subnodeKey), false));
            var farm = _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.Farm(), false));
            var serverLoad = _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.XaServerLoad(subnodeKey), false));
            // Sessions keep every output object, while server, farm, load and load evaluator keep
            // only their first.
            var sessions = _powerShellPropertiesExtractor.extractAll(_xapCaller.CallPowershell(_commandFactory.XaSession(subnodeKey), false));
            var serverLoadEvaluator = _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.XaServerLoadEvaluator(subnodeKey), false));
            var applications = _powerShellPropertiesExtractor.extractAllWithEmptyDefault(_xapCaller.CallPowershell(_commandFactory.XaApplication(subnodeKey), false));

            // Each Tuple holds an application's properties as Item1 and its load evaluator
            // properties as Item2, in the same order as applications.
            var applicationsWithLoadEvaluators = new Collection<Tuple<Dictionary<string, object>, Dictionary<string, object>>>();
            foreach (var application in applications)
            {
                // Stays empty for an application with no usable BrowserName, so the mapper still
                // gets a pair for every application.
                var applicationLoadEvaluator = new Dictionary<string, object>();
                // The as cast yields null when the value is not a string, so such an application
                // is treated like one without a name.
                var browserName = DictionaryHelpers.SafelyGet(application, "BrowserName") as string;
                if (!string.IsNullOrEmpty(browserName))
                {
                    // Adds one PowerShell call per named application: with 3 applications, one
                    // lacking BrowserName, this runs twice and the collection still ends up with 3
                    // pairs.
                    applicationLoadEvaluator = _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.XaApplicationLoadEvaluator(browserName), false));
                }
                applicationsWithLoadEvaluators.Add(new Tuple<Dictionary<string, object>, Dictionary<string, object>>(application, applicationLoadEvaluator));
            }

            // The session list and the per-application pairs go to the mapper alongside the
            // single-object results.
            return _mapper.map(subnodeKey, server, farm, serverLoad, serverLoadEvaluator, sessions, applicationsWithLoadEvaluators);
        }
    }
}
