/*
 * Reads the build number from the first line of the embedded itm_core.version.txt resource and
 * falls back to unknown.
 */
using System;
using System.IO;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
	public class BuildNumberReader : IBuildNumberReader {
		private IApplicationLogger _applicationLogger;
		private IResourceLoader _resourceLoader;

		[Inject]
		public BuildNumberReader(IResourceLoader resourceLoader, IApplicationLogger applicationLogger) {
			_applicationLogger = applicationLogger;
			_resourceLoader = resourceLoader;
		}

		public string read() {
			var versionStream = _resourceLoader.getResourceAsStream("itm_core.version.txt");

			var streamReader = new StreamReader(versionStream);
			string buildNumber = "unknown";

			try {
				string line = streamReader.ReadLine();
				// A missing or blank first line yields unknown; a non-blank line is returned as
				// read, without trimming.
				if (null == line || "".Equals(line.Trim())) {
					return buildNumber;
				}
				buildNumber = line;
			} catch (IOException e) {
				throw new ApplicationException("Error reading version string.", e);
			} finally {
				try {
					streamReader.Close();
				} catch (IOException e) {
					// A failed close discards any line already read and returns unknown instead of
					// throwing.
					buildNumber = "unknown";
					_applicationLogger.exception("Error closing the version.txt file.", e);
				}
			}
			return buildNumber;
		}
	}
}
