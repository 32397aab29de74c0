/*
 * Validates and stores the product code and individual configuration variables, looking each
 * variable up in an environment dictionary under the key productCode_name. A conditional variable
 * is stored only when its condition variable, looked up the same way, matches its value
 * case-insensitively. The value lookup also ignores key case. A missing value is skipped for
 * optional variables and is an error for required ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.AccessControl;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class ConfigurationSaver : IConfigurationSaver
    {
        private readonly IApplicationConfiguration _applicationConfiguration;

        [Inject]
        public ConfigurationSaver(IApplicationConfiguration applicationConfiguration)
        {
            _applicationConfiguration = applicationConfiguration;
        }

        public void saveProductCode(string productCode)
        {
            // Only the empty string is rejected here; a null code reaches setProductCode
            // unchecked.
            if (productCode == "")
            {
                throw new ApplicationException("The saveProductCode method received an empty string");
            }
            _applicationConfiguration.setProductCode(productCode);
        }

        public void saveVariable(string productCode, IConfigurationVariable variable, IDictionary environment)
        {
            if (productCode == null)
            {
                throw new ApplicationException("Product code is null.");
            }

            if (variable == null)
            {
                throw new ApplicationException("Configuration variable is null.");
            }

            if (environment == null)
            {
                throw new ApplicationException("Dictionary is null.");
            }

            // Example: condition (MODE, remote) with product XA reads XA_MODE. A value of "REMOTE"
            // passes, while a missing key or any other value returns without saving.
            if (variable.isConditional())
            {
                IVariableCondition condition = variable.getCondition();
                // The entry is cast to string, so a non-string value under that key throws
                // InvalidCastException.
                string conditionValue = (string)environment[formatKey(productCode, condition.getVariableName())];
                if (conditionValue == null || !conditionValue.Equals(condition.getValue(), StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
            }

            string name = variable.getName();
            string key = formatKey(productCode, name);

            string value = (string)environment[key];
             
            // Case insensitive search
            string caseInsenstiveValue = "";
            bool caseInsenstiveKeyFound = false;
            // Scans every key, compares lower-cased forms and takes the first match, so an
            // environment key xa_host satisfies the built key XA_HOST. When keys differ only by
            // case, enumeration order decides which one wins.
            ICollection entryKeys = environment.Keys;
            IEnumerator entryKeysIterator = entryKeys.GetEnumerator();
            while (entryKeysIterator.MoveNext())
            {
                string entryKey = entryKeysIterator.Current.ToString();
                if (entryKey.ToLower() == key.ToLower())
                {
                    caseInsenstiveValue = (string)environment[entryKey];
                    caseInsenstiveKeyFound = true;
                    break;
                }
            }

            if (!caseInsenstiveKeyFound)
            {
                caseInsenstiveValue = null;
            }
            if (caseInsenstiveValue == null)
            {
                if (variable.isOptional())
                {
                    return;
                }
                else
                {
                    throw new ApplicationException("The required configuration variable [" + key + "] was not found.");
                }
            }

            // The value is stored under the variable's bare name, without the product code prefix
            // used for the lookup.
            _applicationConfiguration.setVariable(name, caseInsenstiveValue);
        }

        private string formatKey(string productCode, string variableName)
        {
            return productCode + '_' + variableName;
        }
    }
}
