/*
 * Has the same handle signature as IRequestHandler, but is declared as a separate type.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
	public interface IRequestHandlerSource {
			void handle(ICpciRequest cpciRequest, IDataGatheringRunState runState);
	}
}
