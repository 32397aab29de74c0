/*
 * Starts the agent with the client interface and logger that the wrapper gives. An exception that
 * ends the application is logged and sets a failing exit code.
 */
using System;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class ApplicationBootstrap : IApplicationBootstrap
    {
        private readonly IApplicationBuilder _applicationBuilder;
        private readonly IIBMWrapper _ibmWrapper;

        public ApplicationBootstrap(IApplicationBuilder applicationBuilder, IIBMWrapper ibmWrapper)
        {
            _applicationBuilder = applicationBuilder;
            _ibmWrapper = ibmWrapper;
        }

        public void start()
        {
            IClientInterface clientInterface = _ibmWrapper.getClientInterface();
            IApplicationLogger applicationLogger = _ibmWrapper.getApplicationLogger(clientInterface);
            try
            {
                _applicationBuilder.buildApplication(clientInterface, applicationLogger).run();
                applicationLogger.debug("The agent has shut down.");
            }
            catch (Exception e)
            {
                applicationLogger.exception("The agent stopped on an error.", e);
                Environment.ExitCode = 1;
            }
        }
    }
}
