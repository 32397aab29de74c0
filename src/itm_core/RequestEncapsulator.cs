/*
 * A property bag holding what one pooled work item needs: handler, clock, logger, request and run
 * state. QueueUserWorkItem passes a single state object, so RequestHandlerSource fills this bag
 * and ExecuteTask unpacks it. Nothing is checked, so a property is null until it is set.
 */
using com.ibm.taltavel.agent.valmenia.itm_core.utils;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class RequestEncapsulator : IRequestEncapsulator
    {
        private IRequestHandler _requestHandler;
        private IClock _clock;
        private IApplicationLogger _applicationLogger;
        private ICpciRequest _cpciRequest;
        private IDataGatheringRunState _dataGatheringRunState;

        public IRequestHandler requestHandler { get { return _requestHandler; } set { _requestHandler = value; } }
        public IClock clock { get { return _clock; } set { _clock = value; } }
        public IApplicationLogger applicationLogger { get { return _applicationLogger; } set { _applicationLogger = value; } }
        public ICpciRequest cpciRequest { get { return _cpciRequest; } set { _cpciRequest = value; } }
        public IDataGatheringRunState dataGatheringRunState { get { return _dataGatheringRunState; } set { _dataGatheringRunState = value; } }
    }
}
