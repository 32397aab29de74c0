/*
 * Takes unfiltered properties, a product code and a list of keys to filter, and returns a property
 * dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(EnvironmentPasswordFilter))]
    public interface IEnvironmentPasswordFilter {
				IDictionary filter(IDictionary unfilteredProperties, string productCode, List<string> keysToFilter);
    }
}
