/*
 * A Ninject provider that returns a new, empty event queue on each activation. CreateInstance just
 * delegates to Get.
 */
using com.ibm.taltavel.agent.valmenia.itm_core.utils;
using Ninject.Activation;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class EventBlockingQueueProvider : Provider<IBlockingQueue<IEvent>>
    {
        public IBlockingQueue<IEvent> Get(IContext context)
        {
            return new BlockingQueue<IEvent>();
        }

        protected override IBlockingQueue<IEvent> CreateInstance(IContext context)
        {
            return Get(context);
        }
    }
}
