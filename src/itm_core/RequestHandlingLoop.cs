/*
 * Drives the main request cycle. It blocks in waitForRequest, checks for a fatal error, hands each
 * request that is not SHUTDOWN to the request manager, and repeats until SHUTDOWN arrives. The
 * finally block always clears the run state and calls shutdown on the manager. Clearing the run
 * state also ends EventHandlingLoop and makes RequestHandlerSource drop requests. A fatal error or
 * a CpciException leaves start only after that cleanup.
 */
using System;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class RequestHandlingLoop : IRequestHandlingLoop
    {
        private readonly IClientInterface _clientInterface;
        private readonly IApplicationLogger _applicationLogger;
        private readonly IFatalErrorChecker _fatalErrorChecker;
        private readonly IRequestManager _requestManager;

        [Inject]
        public RequestHandlingLoop(IClientInterface clientInterface, IApplicationLogger applicationLogger, IFatalErrorChecker fatalErrorChecker, IRequestManager requestManager)
        {
            _clientInterface = clientInterface;
            _applicationLogger = applicationLogger;
            _fatalErrorChecker = fatalErrorChecker;
            _requestManager = requestManager;
        }

        public void start(IDataGatheringRunState runState)
        {
            try
            {
                var cpciRequest = _clientInterface.waitForRequest();
                while (isNotShutdownRequest(cpciRequest))
                {
                    // The check runs before processing, so once a fatal error is flagged, the
                    // request just received is not processed and the thrown error ends the loop.
                    _fatalErrorChecker.check();
                    _requestManager.process(cpciRequest, runState);
                    // The SHUTDOWN request that ends the loop is never passed to the request
                    // manager.
                    cpciRequest = _clientInterface.waitForRequest();
                }
                _applicationLogger.debug("Received a SHUTDOWN request from ITM.");
            }
            catch (CpciException e)
            {
                // This wraps failures from waitForRequest, because RequestManager already converts
                // its own CpciException. The original is kept as the cause.
                throw new ApplicationException("Caught a CpciException while waiting for request.", e);
            }
            finally
            {
                _applicationLogger.debug("Setting run state to false.");
                runState.setRunning(false);
                _requestManager.shutdown();
            }
        }

        private bool isNotShutdownRequest(CpciRequest cpciRequest)
        {
            return cpciRequest.type != CpciRequest.SHUTDOWN;
        }
    }
}
