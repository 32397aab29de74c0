/*
 * Runs the agent: configures the logger, logs the build number, builds and validates the data
 * provider definition, hands its attribute groups, discovery groups and task handlers to their
 * holders, logs the environment, sets the start-up delay, initializes the provider and then runs
 * the data provider until it is shut down.
 */
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class Application : IApplication
    {
        /// <summary>
        /// All ten collaborators arrive through the constructor below and are never reassigned, so
        /// one Application always runs with the same set.
        /// </summary>
        private readonly ILoggerConfigurator _loggerConfigurator;
        private readonly IBuildNumberLogger _buildNumberLogger;
        private readonly IDataProviderDefinitionBuilder _dataProviderDefinitionBuilder;
        private readonly IDataProviderDefinitionValidator _dataProviderDefinitionValidator;
        private readonly IAttributeGroupsHolder _attributeGroupsHolder;
        private readonly IDiscoveryAttributeGroupsHolder _discoveryAttributeGroupsHolder;
        private readonly ITaskHandlerHolder _taskHandlerHolder;
        private readonly IEnvironmentLogger _environmentLogger;
        private readonly IStartUpDelayer _startUpDelayer;
        private readonly IDataProvider _dataProvider;

        /// <summary>
        /// Ninject picks this constructor when ApplicationBuilder resolves IApplication from the
        /// kernel that ApplicationContext builds.
        /// </summary>
        [Inject]
        public Application(ILoggerConfigurator loggerConfigurator, IBuildNumberLogger buildNumberLogger, IDataProviderDefinitionBuilder dataProviderDefinitionBuilder, IDataProviderDefinitionValidator dataProviderDefinitionValidator, IAttributeGroupsHolder attributeGroupsHolder, IDiscoveryAttributeGroupsHolder discoveryAttributeGroupsHolder, ITaskHandlerHolder taskHandlerHolder, IEnvironmentLogger environmentLogger, IStartUpDelayer startUpDelayer, IDataProvider dataProvider)
        {
            _loggerConfigurator = loggerConfigurator;
            _buildNumberLogger = buildNumberLogger;
            _dataProviderDefinitionBuilder = dataProviderDefinitionBuilder;
            _dataProviderDefinitionValidator = dataProviderDefinitionValidator;
            _attributeGroupsHolder = attributeGroupsHolder;
            _discoveryAttributeGroupsHolder = discoveryAttributeGroupsHolder;
            _taskHandlerHolder = taskHandlerHolder;
            _environmentLogger = environmentLogger;
            _startUpDelayer = startUpDelayer;
            _dataProvider = dataProvider;
        }

        /// <summary>
        /// Any exception from a step leaves run at once and skips the later steps;
        /// ApplicationBootstrap then logs it and sets exit code 1.
        /// </summary>
        public void run()
        {
            // This comes before the build number is logged, so that line and every later one are
            // written after the logger is configured.
            _loggerConfigurator.configure();
            _buildNumberLogger.logBuildNumber();

            // The one definition built here feeds the validator, the three holders, the
            // environment dump and the initializer, so it is built once per run.
            IDataProviderDefinition definition = _dataProviderDefinitionBuilder.build();
            // Validation precedes the holders, so if validate throws, no holder receives groups or
            // handlers from that definition.
            _dataProviderDefinitionValidator.validate(definition);
            _attributeGroupsHolder.set(definition.getAttributeGroups());
            _discoveryAttributeGroupsHolder.set(definition.getDiscoveryAttributeGroups());
            _taskHandlerHolder.set(definition.getTaskHandlers());

            _environmentLogger.dumpEnvironment(definition.getConfigurationVariables());
            _startUpDelayer.setInitialDelay();
            definition.getDataProviderInitializer().initialize();
            // Returns only when the data provider stops; control then goes back to
            // ApplicationBootstrap, which logs that the agent has shut down.
            _dataProvider.run();
        }
    }
}
