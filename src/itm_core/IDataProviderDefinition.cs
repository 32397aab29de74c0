/*
 * Describes a data provider: its attribute groups, discovery attribute groups, task handlers,
 * configuration variables and initializer, plus a factory that is read with a getter and set with
 * a setter.
 */
using System.Collections.Generic;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IDataProviderDefinition {
        List<IAttributeGroup> getAttributeGroups();
        List<IDiscoveryAttributeGroup> getDiscoveryAttributeGroups();
        List<ITaskHandler> getTaskHandlers();
        IDataProviderConfigurationVariables getConfigurationVariables();
        IDataProviderInitializer getDataProviderInitializer();
        IDataProviderDefinitionFactory getDataProviderDefinitionFactory();
        void setDataProviderDefinitionFactory(IDataProviderDefinitionFactory dataProviderDefinitionFactory);
        /// <summary>
        /// build takes the application configuration, the logger, the event notifier and the shared
        /// run state.
        /// </summary>
        void build(IApplicationConfiguration applicationConfiguration, IApplicationLogger applicationLogger, IEventNotifier eventNotifier, IDataGatheringRunState runState);
    }
}
