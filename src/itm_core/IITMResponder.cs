/*
 * Sends responses by request id: errors, attribute group data and task return codes, plus event
 * data, which has no request id.
 */
using Ninject.ImplementedBy.Attributes;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(ITMResponder))]
    public interface IITMResponder {
			void sendError(string requestId, IErrorCode error);
        void sendData(string requestId, IAttributeGroupData attributeGroupData);
        void sendEventData(IEvent _event);
				void sendTaskResponse(string requestId, TaskReturnCode returnCode);
    }

    /// <summary>
    /// TaskRequestHandler sends MISSING_COMMAND when parsing yields nothing, UNKNOWN_COMMAND when
    /// no handler matches, and EXECUTION_ERROR for other unexpected exceptions.
    /// </summary>
    public enum TaskReturnCode {
        SUCCESS = 0,
        MISSING_COMMAND = 1,
        UNKNOWN_COMMAND = 2,
			EXECUTION_ERROR = 3
    }
}
