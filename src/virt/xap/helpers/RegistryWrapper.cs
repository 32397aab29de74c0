/*
 * Reads registry values through Registry.GetValue and reshapes them: a multi-string of alternating
 * index and text entries becomes an index-to-text dictionary, and any enumerable value is
 * concatenated into one string. The raw value is cast to IEnumerable, so a value of another type,
 * such as a DWORD, throws InvalidCastException.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers
{
    public class RegistryWrapper : IRegistryWrapper
    {
        private IEnumerable getEnumerable(string registryKey, string valueName, string defaultValue)
        {
            return ((IEnumerable)Registry.GetValue(registryKey, valueName, defaultValue));
        }

        public Dictionary<string, string> getRegMultiSz(string registryKey, string valueName, string defaultValue)
        {
            IEnumerable regSzEntries = getEnumerable(registryKey, valueName, defaultValue);
            Dictionary<string, string> valuePairs = new Dictionary<string, string>();

            // A missing key or value gives an empty dictionary, never null.
            if (regSzEntries == null) return valuePairs;

            int count = 1;
            string itemName = "";
            foreach (var entry in regSzEntries)
            {
                // entries come as pairs of index, then value; every second entry is stored
                // under the index that preceded it
                if (count % 2 == 0)
                {
                    // For example, entries "1","A","2","B" give {"1":"A","2":"B"}; a repeated
                    // index keeps its first text, and an unpaired trailing entry is dropped.
                    if (!valuePairs.ContainsKey(itemName))
                    {
                        valuePairs.Add(itemName, entry.ToString());
                    }
                }
                count++;
                itemName = entry.ToString();
            }

            return valuePairs;
        }

        public string getRegExpandSz(string registryKey, string valueName, string defaultValue)
        {
            IEnumerable regExpandSzEntries = getEnumerable(registryKey, valueName, defaultValue);
            string returnValue = "";

            // A plain string enumerates as characters, so joining them rebuilds the string; a
            // missing value gives an empty string.
            return regExpandSzEntries == null
                   ? returnValue
                   : regExpandSzEntries.Cast<object>()
                                       .Aggregate(returnValue, (current, entry) => current + entry.ToString());
        }
    }
}
