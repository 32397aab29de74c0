/*
 * Keeps one reference in a volatile field, shared across threads through plain get and set.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core.helpers {
	public class AtomicReference<T> where T : class {
		private volatile T reference;

		public T get() {
			return reference;
		}

		public void set(T value) {
			reference = value;
		}
	}
}
