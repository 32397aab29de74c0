/*
 * Gathers the worker groups of one XenApp 6 server, identified by the subnode key. gatherData
 * checks connectivity with the Metaframe command, then runs PowerShell queries for the server, the
 * farm and the server's worker groups. It passes the key and the three extracted results to the
 * mapper and returns the mapper's output. The other three members return the fixed name, version
 * and handle for this group. Its collaborators are injected once and never reassigned.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;
using System;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6WorkerGroups : IDataGatherer, IAttributeGroup
    {
        private readonly IApplicationLogger _applicationLogger;
        private readonly IXapCaller _xapCaller;
        private readonly IXenApp6WorkerGroupsMapper _mapper;
        private readonly ICommandFactory _commandFactory;
        private readonly IPowerShellPropertiesExtractor _powerShellPropertiesExtractor;

        /// <summary>
        /// Ninject selects this constructor, and each dependency is kept exactly as passed in.
        /// </summary>
        [Inject]
        public XenApp6WorkerGroups
            (
                IXapCaller xapCaller, 
                IXenApp6WorkerGroupsMapper mapper, 
                ICommandFactory commandFactory,
                IPowerShellPropertiesExtractor powerShellPropertiesExtractor,
                IApplicationLogger applicationLogger
            )
        {
            _xapCaller = xapCaller;
            _mapper = mapper;
            _commandFactory = commandFactory;
            _powerShellPropertiesExtractor = powerShellPropertiesExtractor;
            _applicationLogger = applicationLogger;
        }


        public String getName()
        {
            return "XenApp_Worker_Groups";
        }

        public int getVersion()
        {
            return 1;
        }

        public int getHandle()
        {
            return Handles.XEN_APP_6_WORKER_GROUPS;
        }

        public IAttributeGroupData gatherData(String subnodeKey, IDataGatheringRunState dataGatheringRunState)
        {
            // A null, empty or whitespace key is rejected up front with a DataGatheringException,
            // before anything is logged or sent to PowerShell.
            if (string.IsNullOrWhiteSpace(subnodeKey))
            {
                throw new DataGatheringException("Subnode received request with empty subnodeKey.");
            }
            _applicationLogger.debug(String.Format("XenApp6WorkerGroups.gatherData({0})", subnodeKey));
            // Connectivity is checked first, so the queries below are issued only after this call
            // returns normally.
            _xapCaller.CheckConnectivity(_commandFactory.Metaframe(), _powerShellPropertiesExtractor);
            // Arguments are evaluated left to right: server, then farm, then worker groups. The
            // first two yield one object each through extractFirst. A server may belong to several
            // worker groups or to none, so every returned item is extracted, with an empty
            // default.
            return _mapper.map
            (
                 subnodeKey,
                _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.XaServer(subnodeKey), false)),
                _powerShellPropertiesExtractor.extractFirst(_xapCaller.CallPowershell(_commandFactory.Farm(), false)),
                _powerShellPropertiesExtractor.extractAllWithEmptyDefault(_xapCaller.CallPowershell(_commandFactory.GetWorkerGroups(subnodeKey), false))
            );
        }
    }
}
