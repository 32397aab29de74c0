/*
 * Extends IDataProviderDefinitionFactory with getters for the initializer, configuration
 * variables, attribute groups, discovery attribute groups and task handlers, the same parts
 * IDataProviderDefinition exposes.
 */
using System.Collections.Generic;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IDataProviderDefinitionFactoryEx :IDataProviderDefinitionFactory{
				IDataProviderInitializer getDataProviderInitializer();
				IDataProviderConfigurationVariables getVariables();
				List<IAttributeGroup> getAttributeGroups();
				List<IDiscoveryAttributeGroup> getDiscoveryAttributeGroups();
				List<ITaskHandler> getTaskHandlers();
    }
}
