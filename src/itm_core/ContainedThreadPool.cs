/*
 * Forwards work items to the .NET ThreadPool behind an injectable interface and returns its
 * queued-or-not result unchanged.
 */
using System.Threading;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class ContainedThreadPool : IContainedThreadPool
    {

        public bool QueueUserWorkItem(WaitCallback callback)
        {
            return ThreadPool.QueueUserWorkItem(callback);
        }

        public bool QueueUserWorkItem(WaitCallback callback, object state)
        {
            return ThreadPool.QueueUserWorkItem(callback, state);
        }

    }
}
