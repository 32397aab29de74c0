/*
 * Work-queue contract with the same signatures as ThreadPool.QueueUserWorkItem, with and without a
 * state object, each returning a bool.
 */
using System.Threading;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy (typeof(ContainedThreadPool))]
    public interface IContainedThreadPool {
        bool QueueUserWorkItem(WaitCallback callback);
        bool QueueUserWorkItem(WaitCallback callback, object state);
    }
}
