/*
 * Locates the data provider definition by parsing the properties named
 * itm_core.itm_core.properties. It takes the class name stored under data.provider.definition and
 * asks the loader to instantiate that class.
 */
using System;
using System.Collections.Generic;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class DataProviderDefinitionFinder : IDataProviderDefinitionFinder
    {
        private readonly IApplicationLogger _applicationLogger;
        private readonly string DATA_PROVIDER_DEFINITION_KEY = "data.provider.definition";
        private readonly string PROPERTIES_FILE = @"itm_core.itm_core.properties";    
        private readonly IPropertiesParser _propertiesParser;
        private readonly IDataProviderDefinitionLoader _dataProviderDefinitionLoader;
        
        [Inject]
        public DataProviderDefinitionFinder(IApplicationLogger applicationLogger, IPropertiesParser propertiesParser, IDataProviderDefinitionLoader dataProviderDefinitionLoader)
        {
            _applicationLogger = applicationLogger;
            _propertiesParser = propertiesParser;
            _dataProviderDefinitionLoader = dataProviderDefinitionLoader;
        }

        public IDataProviderDefinition find()
        {
            try
            {
                IDictionary<string, string> properties = _propertiesParser.readAndParse(PROPERTIES_FILE);
                return _dataProviderDefinitionLoader.load(properties[DATA_PROVIDER_DEFINITION_KEY]);
            }
            catch (KeyNotFoundException)
            {
                // A parsed result without the data.provider.definition key surfaces as
                // KeyNotFoundException from the indexer and is turned into an
                // ApplicationException.
                throw new ApplicationException($"Could not load the DataProviderDefinition: could not [{PROPERTIES_FILE}] in parsed results.");
            }
            catch (ApplicationException ex)
            {
                // ApplicationExceptions from the parser or loader are rewrapped with a prefix,
                // keeping the original as the inner exception. Other exception types pass through
                // unchanged.
                throw new ApplicationException("Could not load the DataProviderDefinition: " + ex.Message, ex);
            }
        }
    }
}
