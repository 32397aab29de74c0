/*
 * Builds a copy of a property dictionary in which each value whose key matches a filter pattern is
 * replaced by a fixed mask. The pattern is made from the product code and the filter keys and is
 * matched without regard to case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class EnvironmentPasswordFilter : IEnvironmentPasswordFilter
    {
        public IDictionary filter(IDictionary unfilteredProperties, string productCode, List<string> keysToFilter)
        {
            // Each filter key becomes one alternative. For example, product code KXX with keys
            // PASSWORD and PWD gives ".*KXX.*PASSWORD.*|.*KXX.*PWD.*". Both parts are inserted as
            // they are, so any regex characters in them act as regex syntax.
            string pattern = patternBuilder(keysToFilter, productCode);
            IDictionary input = unfilteredProperties;
            Dictionary<string, string> filteredProperties = new Dictionary<string, string>();
            foreach (String key in input.Keys)
            {
                object filteredValue = match(key, pattern) ? "************" : input[key];
                // Every key and value must be a string or null, or the cast throws
                // InvalidCastException.
                filteredProperties.Add(key, (String)filteredValue);
            }
            return filteredProperties;
        }

        private Boolean match(string key, string pattern)
        {
            // An empty key list gives an empty pattern, and an empty regex matches every key. This
            // guard makes such a pattern match nothing.
            if (pattern.Trim().Equals(""))
            {
                return false;
            }
            return Regex.IsMatch(key, pattern, RegexOptions.IgnoreCase);
        }

        private string patternBuilder(IEnumerable<string> keysToFilter, string productCode)
        {
            return string.Join("|", keysToFilter.Select(item => string.Format(".*{0}.*{1}.*", productCode, item)).ToList());
        }
    }
}
