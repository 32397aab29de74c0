/*
 * Runs one request's handler on the contained thread pool so the request loop can go on waiting.
 * handle drops the request if the run state is stopped. Otherwise it packs the dependencies into a
 * RequestEncapsulator and queues ExecuteTask. ExecuteTask times the handler call with the clock,
 * logs the duration and catches only ApplicationException.
 */
using System;
using com.ibm.taltavel.agent.valmenia.itm_core.attribute;
using com.ibm.taltavel.agent.valmenia.itm_core.utils;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class RequestHandlerSource : IRequestHandlerSource
    {
        private readonly IRequestHandler _requestHandler;
        private readonly IApplicationLogger _applicationLogger;
        private IClock _clock;
        private readonly IContainedThreadPool _containedThreadPool;

        public RequestHandlerSource(IRequestHandler requestHandler, IApplicationLogger applicationLogger, IClock clock, IContainedThreadPool containedThreadPool)
        {
            _requestHandler = requestHandler;
            _applicationLogger = applicationLogger;
            _clock = clock;
            _containedThreadPool = containedThreadPool;
        }

        public void handle(ICpciRequest cpciRequest, IDataGatheringRunState runState)
        {
            // A request that arrives after stopping is only logged. Nothing is queued and no reply
            // is sent from here.
            if (runState.isNotRunning)
            {
                _applicationLogger.debug("Processing has been stopped! Not going to handle request: " + cpciRequest.id);
                return;
            }

            var requestEncapsulator = new RequestEncapsulator
                                          {
                                              cpciRequest = cpciRequest,
                                              dataGatheringRunState = runState,
                                              applicationLogger = _applicationLogger,
                                              requestHandler = _requestHandler,
                                              clock = _clock
                                          };

            // The call returns as soon as the work is queued. The handler gets the same run-state
            // object later, so a stop that happens in between is visible to it.
            _containedThreadPool.QueueUserWorkItem(ExecuteTask, requestEncapsulator);
        }

        /// <summary>
        /// This method is static and needs no instance, since every dependency comes from the state
        /// object. Any other state type fails the cast with InvalidCastException.
        /// </summary>
        public static void ExecuteTask(Object state)
        {
            IRequestEncapsulator requestEncapsulator = (IRequestEncapsulator) state;
            IApplicationLogger applicationLogger = requestEncapsulator.applicationLogger;
            IRequestHandler requestHandler = requestEncapsulator.requestHandler;
            ICpciRequest cpciRequest = requestEncapsulator.cpciRequest;
            IDataGatheringRunState runState = requestEncapsulator.dataGatheringRunState;
            IClock clock = requestEncapsulator.clock;

            try
            {
                var startTime = clock.now();
                requestHandler.handle(cpciRequest, runState);
                // The duration is logged only when the handler returns normally. For example, it
                // reports the gap between the two clock.now() readings.
                applicationLogger.debug("Request " + cpciRequest.id + " took " + clock.getDurationInSeconds(startTime, clock.now()) + " seconds to complete.");
            }
            catch (ApplicationException e)
            {
                // This is logged and swallowed, so the worker thread survives. Exception types
                // other than ApplicationException are not caught here.
                applicationLogger.exception("Exception escaped from request handler for request id: " + cpciRequest.id, e);
            }
        }
    }
}
