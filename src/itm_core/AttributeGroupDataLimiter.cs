/*
 * Caps a data set at the configured record limit, reading that setting again on every call and
 * truncating the given data in place.
 */
using System;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
	public class AttributeGroupDataLimiter : IAttributeGroupDataLimiter {
		private readonly IConfigurationReader configurationReader;
		private readonly IApplicationLogger applicationLogger;

		[Inject]
		public AttributeGroupDataLimiter(IConfigurationReader configurationReader, IApplicationLogger applicationLogger) {
			this.configurationReader = configurationReader;
			this.applicationLogger = applicationLogger;
		}

		public IAttributeGroupData limit(IAttributeGroupData data) {
			string recordLimitAsString = configurationReader.read(ITMCoreConfiguration.RecordLimit);
			int recordLimit;
			// A blank or non-numeric setting throws here.
			if (!int.TryParse(recordLimitAsString, out recordLimit)) {
				throw new ApplicationException("Improper format found parsing record limit value [" + recordLimitAsString + "].");
			}

			if (recordLimit < 0) {
				throw new ApplicationException("The configured record limit [" + recordLimit + "] may not be negative.");
			}

			// A limit of 0 means no cap.
			if (0 == recordLimit) {
				return data;
			}

			int size = data.getSize();
			// For example, with a limit of 100, a set of 250 records is cut to its first 100,
			// while a set of 80 is returned untouched.
			if (size <= recordLimit) {
				return data;
			}

			applicationLogger.debug("Truncating data set from [" + size + "] records to fit in limit of [" + recordLimit + "].");
			data.truncate(recordLimit);

			return data;
		}
	}
}
