/*
 * Event loop that is started with the shared run state; Ninject binds it to EventHandlingLoop.
 */
using Ninject.ImplementedBy.Attributes;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(EventHandlingLoop))]
    public interface IEventHandlingLoop {
        void start(IDataGatheringRunState runState);
    }
}
