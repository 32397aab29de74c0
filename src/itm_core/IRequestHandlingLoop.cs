/*
 * Request loop that is started with the shared run state; Ninject binds it to RequestHandlingLoop.
 */
using Ninject.ImplementedBy.Attributes;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(RequestHandlingLoop))]
    public interface IRequestHandlingLoop {
        void start(IDataGatheringRunState runState);
    }
}
