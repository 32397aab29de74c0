/*
 * Reads the named file and parses it into a string-to-string dictionary of properties.
 */
using System.Collections.Generic;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(PropertiesParser))]
    public interface IPropertiesParser {
        IDictionary<string, string> readAndParse(string filename);
    }
}
