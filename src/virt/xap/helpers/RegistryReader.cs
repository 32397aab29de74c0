/*
 * Translates a counter name from the table the code treats as English into the current-language
 * table by matching their shared index. Both tables are static and loaded in the constructor, so
 * each new construction replaces them for every instance.
 */
using System.Collections.Generic;
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers
{
    public class RegistryReader
    {
        private const string englishRegistryKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Perflib\\009";
        private const string foreignRegistryKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Perflib\\CurrentLanguage";

        private static Dictionary<string, string> _foreign = new Dictionary<string, string>();
        private static Dictionary<string, string> _english = new Dictionary<string, string>();
        private IApplicationLogger _applicationLogger;

        [Inject]
        public RegistryReader(IApplicationLogger applicationLogger, IRegistryWrapper registryWrapper)
        {
            _applicationLogger = applicationLogger;
            _english = registryWrapper.getRegMultiSz(englishRegistryKey, "Counter", null);
            _foreign = registryWrapper.getRegMultiSz(foreignRegistryKey, "Counter", null);
        }

        public string GetTranslatedString(string englishString)
        {
            // Returns null, not the input, when either table failed to load.
            if (_english == null || _foreign == null)
            {
                _applicationLogger.error("Unable to retrieve value <" + englishString + "> because the source was unavailable.");
                return null;
            }
            else
            {
                foreach (KeyValuePair<string, string> englishEntry in _english)
                {
                    // The match is exact and case-sensitive, and the first English entry whose
                    // index also exists in the current-language table wins; for example, English
                    // {"10":"Sessions"} and current-language {"10":"X"} turn "Sessions" into "X".
                    if (englishEntry.Value.Equals(englishString))
                    {
                        if (_foreign.ContainsKey(englishEntry.Key))
                        {
                            return _foreign[englishEntry.Key];
                        }
                    }

                }
            }
            // When nothing matches, the input comes back unchanged.
            return englishString;
        }
    }
}
