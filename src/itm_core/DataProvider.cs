/*
 * Starts the agent. It opens the client interface connection with CP_MULTITHREADED set to 1,
 * enables NT events, registers the attribute groups and marks the run state running. It then
 * starts the event loop, followed by the request loop. The connection is closed once the request
 * loop's start returns or any step after the opening throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class DataProvider : IDataProvider
    {
        private readonly IApplicationLogger _applicationLogger;
        private readonly IClientInterface _clientInterface;    
        private readonly IAttributeGroupRegistrar _attributeGroupRegistrar;
        private readonly IDataGatheringRunState _runState;
        private readonly IEventHandlingLoop _eventHandlingLoop;
        private readonly IRequestHandlingLoop _requestHandlingLoop;
        private readonly INTEventsEnabler _ntEventsEnabler;

        [Inject]
        public DataProvider(IApplicationLogger applicationLogger, IClientInterface clientInterface, IAttributeGroupRegistrar attributeGroupRegistrar, IDataGatheringRunState runState, IEventHandlingLoop eventHandlingLoop, IRequestHandlingLoop requestHandlingLoop, INTEventsEnabler ntEventsEnabler)
        {
            _applicationLogger = applicationLogger;
            _clientInterface = clientInterface;
            _attributeGroupRegistrar = attributeGroupRegistrar;
            _runState = runState;
            _eventHandlingLoop = eventHandlingLoop;
            _requestHandlingLoop = requestHandlingLoop;
            _ntEventsEnabler = ntEventsEnabler;
        }

        public void run()
        {
            IDictionary environment = new Dictionary<string, string>();
            environment.Add("CP_MULTITHREADED", "1");

            _applicationLogger.debug("Opening the client interface.");
            try
            {
                // A CpciException is rewrapped as ApplicationException, keeping it as the inner
                // exception. Nothing after this runs in that case, so no events are enabled and no
                // groups are registered.
                _clientInterface.openConnection(environment);
            }
            catch (CpciException ci)
            {
                throw new ApplicationException("Caught a CpciException while opening the client interface: " + ci.Message, ci);
            }

            // The close in finally runs whether the request loop returns or any step from here on
            // throws.
            try
            {
                _ntEventsEnabler.enableNTEvents();
                _attributeGroupRegistrar.register();

                // Set before either loop starts, since both loops receive this run state.
                _runState.setRunning(true);
                _eventHandlingLoop.start(_runState);
                _requestHandlingLoop.start(_runState);
            }
            finally
            {
                _applicationLogger.debug("Closing the client interface.");
                _clientInterface.closeConnection();
            }
        }
    }
}
