/*
 * Generic queue contract: enqueue, dequeue with or without a timeout, poll for a number of
 * seconds, clear, and open or close.
 */
using System;

namespace com.ibm.taltavel.agent.valmenia.itm_core.utils {
    public interface IBlockingQueue<T> {
        T PollForSeconds (int seconds);
        void Clear();
        void Close();
        T Dequeue ();

        T Dequeue (TimeSpan timeout);

        T Dequeue (int timeout);

        void Enqueue (T obj);

        void Open();
    }
}
