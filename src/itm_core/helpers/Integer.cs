namespace com.ibm.taltavel.agent.valmenia.itm_core.helpers {
	/// <summary>
	/// A boxed int that may be null, as an error code that is either set or absent.
	/// </summary>
	public class Integer {
		private readonly int value;

		private Integer(int value) {
			this.value = value;
		}

		public static implicit operator Integer(int value) {
			return new Integer(value);
		}

		public static explicit operator int(Integer integer) {
			return integer.value;
		}
	}
}
