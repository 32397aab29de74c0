/*
 * Processes requests against the run state and offers shutdown(); Ninject binds it to
 * RequestManager.
 */
using Ninject.ImplementedBy.Attributes;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(RequestManager))]
    public interface IRequestManager  {
				void process(ICpciRequest cpciRequest, IDataGatheringRunState runState);
				void shutdown();
    }
}
