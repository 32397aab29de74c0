/*
 * Handles one request with the shared run state; TaskRequestHandler implements it.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
	public interface IRequestHandler {
			void handle(ICpciRequest cpciRequest, IDataGatheringRunState runState);
	}
}
