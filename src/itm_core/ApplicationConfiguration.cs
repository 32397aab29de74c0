/*
 * The agent's configuration: its product code and the variables saved from the environment under
 * their bare names. A required read of a variable that was never saved throws; an optional read
 * gives null.
 */
using System;
using System.Collections.Generic;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    [Singleton]
    public class ApplicationConfiguration : IApplicationConfiguration
    {
        private readonly Dictionary<string, string> variables = new Dictionary<string, string>();
        private string productCode;

        public void setProductCode(string productCode)
        {
            this.productCode = productCode;
        }

        public string getProductCode()
        {
            return productCode;
        }

        public void setVariable(string key, string value)
        {
            lock (variables)
            {
                variables[key] = value;
            }
        }

        public string get(string key)
        {
            string value = getOptional(key);
            if (value == null)
            {
                throw new ApplicationException("The configuration variable [" + key + "] is not set.");
            }
            return value;
        }

        public string getOptional(string key)
        {
            lock (variables)
            {
                string value;
                variables.TryGetValue(key, out value);
                return value;
            }
        }
    }
}
