/*
 * Reads registry values by key path and value name, each with a default supplied by the caller.
 * The multi-string read returns a string-to-string dictionary, and the expandable read returns one
 * string.
 */
using System.Collections.Generic;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers
{
    [ImplementedBy(typeof(RegistryWrapper))]
    public interface IRegistryWrapper
    {
        Dictionary<string, string> getRegMultiSz(string registryKey, string valueName, string defaultValue);

        string getRegExpandSz(string registryKey, string valueName, string defaultValue);
    }
}
