/*
 * Produces the data provider definition. The finder loads it, its factory is set, and it is built
 * with the application configuration, logger, event notifier and shared run state. Only then are
 * its configuration variables copied from the environment into the application configuration.
 */
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class DataProviderDefinitionBuilder : IDataProviderDefinitionBuilder
    {
        private readonly IDataProviderDefinitionFinder _dataProviderDefinitionFinder;
        private readonly IConfigurationBuilder _configurationBuilder;
        private readonly IApplicationConfiguration _applicationConfiguration;
        private readonly IApplicationLogger _applicationLogger;
        private readonly IEventNotifier _eventNotifier;
        private readonly IDataGatheringRunState _runState;

        [Inject]
        public DataProviderDefinitionBuilder(IDataProviderDefinitionFinder dataProviderDefinitionFinder, IConfigurationBuilder configurationBuilder, IApplicationConfiguration applicationConfiguration, IApplicationLogger applicationLogger, IEventNotifier eventNotifier, IDataGatheringRunState runState)
        {
            _dataProviderDefinitionFinder = dataProviderDefinitionFinder;
            _configurationBuilder = configurationBuilder;
            _applicationConfiguration = applicationConfiguration;
            _applicationLogger = applicationLogger;
            _eventNotifier = eventNotifier;
            _runState = runState;
        }

        public IDataProviderDefinition build()
        {
            IDataProviderDefinition dataProviderDefinition = _dataProviderDefinitionFinder.find();
            setupDataProviderDefinitionFactory(dataProviderDefinition);
            dataProviderDefinition.build(_applicationConfiguration, _applicationLogger, _eventNotifier, _runState);
            // Runs after build, so the variables come from the built definition. A missing
            // required variable throws here, after building has already happened.
            _configurationBuilder.setupDataProviderConfigurationVariables(dataProviderDefinition.getConfigurationVariables());
            return dataProviderDefinition;
        }

        /// <summary>
        /// Reads the definition's factory and passes it back to the definition's own setter.
        /// </summary>
        private void setupDataProviderDefinitionFactory(IDataProviderDefinition dataProviderDefinition)
        {
            dataProviderDefinition.setDataProviderDefinitionFactory(dataProviderDefinition.getDataProviderDefinitionFactory());
        }
    }
}
