/*
 * Base for data provider definitions. A subclass supplies getContext, and build takes the
 * definition factory from that context. The getters then delegate to the factory, so build must
 * run first or they throw. An ApplicationException from the factory is rethrown with a new message
 * that embeds only the original message, dropping its inner exception and stack trace; other
 * exception types pass through unchanged.
 */
using System;
using System.Collections.Generic;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
	public abstract class BaseDataProviderDefinition : IDataProviderDefinition {
		/// <summary>
		/// Null until build runs; the five factory getters check it.
		/// </summary>
		private IDataProviderDefinitionFactoryEx dataProviderDefinitionFactoryEx;
		/// <summary>
		/// Called by each build with the same arguments; the returned context must supply a
		/// definition factory.
		/// </summary>
		public abstract IDataProviderContext getContext(
			IApplicationConfiguration applicationConfiguration, IApplicationLogger applicationLogger, 
			IEventNotifier eventNotifier
		);

		public void build(IApplicationConfiguration applicationConfiguration, IApplicationLogger applicationLogger, IEventNotifier eventNotifier, IDataGatheringRunState dataGatheringRunState) {
			// Calling build again calls getContext again and replaces the stored factory.
			dataProviderDefinitionFactoryEx = getContext(applicationConfiguration, applicationLogger, eventNotifier).getDefinitionFactory();
		}

		public List<IAttributeGroup> getAttributeGroups() {
			if (dataProviderDefinitionFactoryEx == null) {
				throw new ApplicationException("Tried to get the attribute groups without an initialized factory.");
			}

			try {
				return dataProviderDefinitionFactoryEx.getAttributeGroups();
			} catch (ApplicationException e) {
				// For example, a factory error "bad file" surfaces as "Unable to retrieve
				// Attribute Groups with error message: bad file".
				throw new ApplicationException("Unable to retrieve Attribute Groups with error message: " + e.Message);
			}
		}

		public List<IDiscoveryAttributeGroup> getDiscoveryAttributeGroups() {
			if (dataProviderDefinitionFactoryEx == null) {
				throw new ApplicationException("Tried to get the discovery attribute groups without an initialized factory.");
			}

			try {
				return dataProviderDefinitionFactoryEx.getDiscoveryAttributeGroups();
			} catch (ApplicationException e) {
				throw new ApplicationException("Unable to retrieve Discovery Attribute Groups with error message: " + e.Message);
			}
		}

		public List<ITaskHandler> getTaskHandlers() {
			if (dataProviderDefinitionFactoryEx == null) {
				throw new ApplicationException("Tried to get the task handlers without an initialized factory.");
			}

			try {
				return dataProviderDefinitionFactoryEx.getTaskHandlers();
			} catch (ApplicationException e) {
				throw new ApplicationException("Unable to retrieve task handlers with error message: " + e.Message);
			}
		}

		public IDataProviderConfigurationVariables getConfigurationVariables() {
			if (dataProviderDefinitionFactoryEx == null) {
				throw new ApplicationException("Tried to get the configuration variables without an initialized factory.");
			}

			try {
				// Delegates to the factory's getVariables.
				return dataProviderDefinitionFactoryEx.getVariables();
			} catch (ApplicationException e) {
				throw new ApplicationException("Unable to retrieve configuration variables with error message: " + e.Message);
			}
		}

		public IDataProviderInitializer getDataProviderInitializer() {
			if (dataProviderDefinitionFactoryEx == null) {
				throw new ApplicationException("Tried to get the data provider initializer without an initialized factory.");
			}

			try {
				return dataProviderDefinitionFactoryEx.getDataProviderInitializer();
			} catch (ApplicationException e) {
				throw new ApplicationException("Unable to retrieve data provider initializer with error message: " + e.Message);
			}
		}

		public void setDataProviderDefinitionFactory(IDataProviderDefinitionFactory dataProviderDefinitionFactory) {
		}

		public IDataProviderDefinitionFactory getDataProviderDefinitionFactory() {
			return null;
		}

		private void validateFactory(String message) {
			if (dataProviderDefinitionFactoryEx == null) {
				throw new ApplicationException(message);
			}
		}
	}
}
