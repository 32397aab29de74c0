/*
 * Turns a recorded data-gathering fatal error into an exception on the calling thread. check logs
 * the stored error and throws it when one is flagged, and otherwise does nothing.
 * RequestHandlingLoop calls it before processing each request.
 */
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class FatalErrorChecker : IFatalErrorChecker
    {
        private readonly IDataGatheringFatalError _dataGatheringFatalError;
        private readonly IApplicationLogger _applicationLogger;

        public FatalErrorChecker(IDataGatheringFatalError dataGatheringFatalError, IApplicationLogger applicationLogger)
        {
            _dataGatheringFatalError = dataGatheringFatalError;
            _applicationLogger = applicationLogger;
        }

        public void check()
        {
            if (_dataGatheringFatalError.isFatalError())
            {
                _applicationLogger.error("Detected a fatal error, reporting it.");
                throw _dataGatheringFatalError.getFatalError();
            }
        }
    }
}
