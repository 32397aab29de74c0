/*
 * A first-in first-out queue shared between threads. Dequeue waits for an item, forever or up to
 * a timeout, and throws when the timeout passes or the queue is closed; PollForSeconds waits up to
 * the given seconds and gives the default value instead. Close wakes every waiter and refuses new
 * items until Open.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace com.ibm.taltavel.agent.valmenia.itm_core.utils {
	public class BlockingQueue<T> : IBlockingQueue<T> {
		private readonly Queue<T> queue = new Queue<T>();
		private bool open = true;

		public T PollForSeconds(int seconds) {
			T item;
			return TryDequeue(TimeSpan.FromSeconds(seconds), out item) ? item : default(T);
		}

		public void Clear() {
			lock (queue) {
				queue.Clear();
			}
		}

		public void Close() {
			lock (queue) {
				open = false;
				Monitor.PulseAll(queue);
			}
		}

		public T Dequeue() {
			return Dequeue(Timeout.InfiniteTimeSpan);
		}

		public T Dequeue(TimeSpan timeout) {
			T item;
			if (!TryDequeue(timeout, out item)) {
				throw new ApplicationException("No item was dequeued: the queue is closed or the wait timed out.");
			}
			return item;
		}

		public T Dequeue(int timeout) {
			return Dequeue(TimeSpan.FromMilliseconds(timeout));
		}

		public void Enqueue(T obj) {
			lock (queue) {
				if (!open) {
					throw new ApplicationException("The queue is closed.");
				}
				queue.Enqueue(obj);
				Monitor.Pulse(queue);
			}
		}

		public void Open() {
			lock (queue) {
				open = true;
			}
		}

		private bool TryDequeue(TimeSpan timeout, out T item) {
			DateTime deadline = timeout == Timeout.InfiniteTimeSpan ? DateTime.MaxValue : DateTime.UtcNow + timeout;
			lock (queue) {
				while (queue.Count == 0) {
					TimeSpan left = deadline == DateTime.MaxValue ? Timeout.InfiniteTimeSpan : deadline - DateTime.UtcNow;
					if (!open || (left != Timeout.InfiniteTimeSpan && left <= TimeSpan.Zero) || !Monitor.Wait(queue, left)) {
						item = default(T);
						return false;
					}
				}
				item = queue.Dequeue();
				return true;
			}
		}
	}
}
