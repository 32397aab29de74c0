/*
 * Writes the build number from the build number reader to the debug log, for example "Build
 * number: [unknown]" when the version resource holds no text.
 */
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
	public class BuildNumberLogger : IBuildNumberLogger {
		private readonly IBuildNumberReader _buildNumberReader;
		private readonly IApplicationLogger _applicationLogger;

		[Inject]
		public BuildNumberLogger(IBuildNumberReader buildNumberReader, IApplicationLogger applicationLogger) {
			_buildNumberReader = buildNumberReader;
			_applicationLogger = applicationLogger;
		}

		public void logBuildNumber() {
			_applicationLogger.debug("Build number: [" + _buildNumberReader.read() + "]");
		}
	}
}
