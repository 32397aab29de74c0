/*
 * Creates the data provider definition by instantiating the named type from the executing assembly
 * with its parameterless constructor. The name must be fully qualified and match in case. A type
 * that is not found yields null, which becomes an ApplicationException. A type that does not
 * implement IDataProviderDefinition fails the cast, which is reported as another
 * ApplicationException.
 */
using System;
using System.Reflection;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class DataProviderDefinitionLoader : IDataProviderDefinitionLoader
    {
        private readonly IApplicationLogger _applicationLogger;

        [Inject]
        public DataProviderDefinitionLoader(IApplicationLogger applicationLogger)
        {
            _applicationLogger = applicationLogger;
        }

        public IDataProviderDefinition load(string klazz)
        {
            var dataProviderDefinition = Assembly.GetExecutingAssembly().CreateInstance(klazz);
            if (dataProviderDefinition == null)
            {
                throw new ApplicationException(String.Format("Could not load {0}, please make sure that it is part of the executable.", klazz));
            }
            try
            {
                return (IDataProviderDefinition) dataProviderDefinition;
            }
            catch (InvalidCastException)
            {
                throw new ApplicationException(String.Format("Could not load {0}, please make sure that it is of the correct type.", klazz));
            }
        }
    }
}
