/*
 * Answers one data collection request for an attribute group. It first lifts a pause whose
 * deadline has passed, then replies with a paused error if still paused. Otherwise it finds the
 * gatherer by the request's handle, gathers data for the request's subnode, trims the result
 * through the data limiter and sends it under the request id. Any exception raised while gathering
 * is answered with an error reply instead of propagating.
 */
using System;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class DataGatheringRequestHandler : IRequestHandler
    {
        private readonly IApplicationLogger applicationLogger;
        private readonly IITMResponder itmResponder;
        private readonly IAttributeGroupDataLimiter attributeGroupDataLimiter;
        private readonly IDataGatheringFatalError dataGatheringFatalError;
        private readonly IDataGathererFinder dataGathererFinder;

        [Inject]
        public DataGatheringRequestHandler(IApplicationLogger applicationLogger, IITMResponder itmResponder, IAttributeGroupDataLimiter attributeGroupDataLimiter, IDataGatheringFatalError dataGatheringFatalError, IDataGathererFinder dataGathererFinder)
        {
            this.applicationLogger = applicationLogger;
            this.itmResponder = itmResponder;
            this.attributeGroupDataLimiter = attributeGroupDataLimiter;
            this.dataGatheringFatalError = dataGatheringFatalError;
            this.dataGathererFinder = dataGathererFinder;
        }

        public void handle(ICpciRequest cpciRequest, IDataGatheringRunState runState)
        {
            // Must run before the pause test, so a request arriving after the unpause time is
            // served rather than refused.
            if (runState.shouldUnPause(DateTime.Now))
            {
                runState.setPaused(false);
            }

            if (runState.isPaused)
            {
                itmResponder.sendError(cpciRequest.id, ITMErrorCode.DataGatheringPaused);
                return;
            }

            // Sits outside the try, so an unknown handle propagates as ApplicationException and no
            // reply is sent for this request.
            IDataGatherer dataGatherer = dataGathererFinder.find(cpciRequest.handle);
            string attributeGroupName = dataGatherer.getName();

            applicationLogger.debug("Started processing request: " + cpciRequest.id + " for group [" + attributeGroupName + "].");

            try
            {
                IAttributeGroupData attributeGroupData = attributeGroupDataLimiter.limit(dataGatherer.gatherData(cpciRequest.subnode, runState));
                applicationLogger.debug("Sending response for request id: " + cpciRequest.id);
                itmResponder.sendData(cpciRequest.id, attributeGroupData);
            }
            catch (DataGatheringException ade)
            {
                // An expected gathering failure carries its own error code back to the server and
                // is not recorded as fatal.
                applicationLogger.exception("Caught a data gathering exception while gathering data for [" + dataGatherer.getName() + "].", ade);
                itmResponder.sendError(cpciRequest.id, ade.getErrorCode());
            }
            catch (Exception ex)
            {
                string message = "Caught an exception while gathering data for [" + dataGatherer.getName() + "] (request: " + cpciRequest.id + ").";
                // Any other exception is stored as the fatal error, replacing an earlier one. It
                // is then logged and answered with the general error code.
                dataGatheringFatalError.setFatalError(message, ex);
                applicationLogger.exception(message, ex);
                itmResponder.sendError(cpciRequest.id, ITMErrorCode.General);
            }

            applicationLogger.debug("Finished request for group [" + attributeGroupName + "].");
        }
    }
}
