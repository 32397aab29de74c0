/*
 * Builds the dependency-injection setup for this data provider and hands out the objects it
 * gathers with. The host sets a factory on XapDefinition first. Its build then passes the host's
 * configuration, logger, event notifier and run state to XapDefinitionFactory, which asks
 * XapContext for a new Ninject kernel loaded with XapModule. The attribute groups, discovery
 * groups and initializer are then resolved from that kernel. Getters that reach an unset factory,
 * or a kernel that has not been built, throw ApplicationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups;
using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using Ninject;
using Ninject.ImplementedBy;
using Ninject.Modules;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.core
{
	public class XapContext : IXapContext
	{
		public IKernel build(IApplicationConfiguration applicationConfiguration,
			IApplicationLogger applicationLogger, IEventNotifier eventNotifier, IDataGatheringRunState runState)
		{
			// Each call creates a separate kernel, so singleton-scoped bindings are shared only
			// within the kernel returned here, not across calls.
			return new StandardKernel(new XapModule(applicationConfiguration, applicationLogger, eventNotifier, runState));
		}
		/// <summary>
		/// Holds the four host objects passed in from build so that Load can register them as
		/// constants.
		/// </summary>
		public class XapModule : NinjectModule
		{
			private readonly IApplicationConfiguration applicationConfiguration;
			private readonly IApplicationLogger applicationLogger;
			private readonly IDataGatheringRunState runState;
			private readonly IEventNotifier eventNotifier;
			
			public XapModule(IApplicationConfiguration applicationConfiguration, IApplicationLogger applicationLogger, IEventNotifier eventNotifier, IDataGatheringRunState runState)
			{
				this.applicationConfiguration = applicationConfiguration;
				this.applicationLogger = applicationLogger;
				this.eventNotifier = eventNotifier;
				this.runState = runState;
			}

			/// <summary>
			/// Ninject calls Load once, when the kernel is created with this module.
			/// </summary>
			public override void Load()
			{
				ImplementedByMapper.map(this);
				// This flag decides which caller implementation is bound further down.
				bool isDevelopmentEnvironment = EnvironmentContext.IsDevelopmentEnvironment();
				
				// Constants
				Bind<IApplicationConfiguration>().ToConstant(applicationConfiguration);
				// Constant bindings give every consumer in the kernel the exact instance the host
				// passed in.
				Bind<IApplicationLogger>().ToConstant(applicationLogger);
				Bind<IEventNotifier>().ToConstant(eventNotifier);
				Bind<IDataGatheringRunState>().ToConstant(runState);

				// Singletons
				Bind<helpers.IServerContext>().To<helpers.ServerContext>().InSingletonScope();
				// Singleton scope means all attribute groups resolved from one kernel share one
				// wrapper and one command cache.
				Bind<callers.real.PowerShellWrapper>().ToSelf().InSingletonScope();
				Bind<callers.real.PowerShellCommandCache>().ToSelf().InSingletonScope();

				// Caller
				if (isDevelopmentEnvironment) {
					// No scope is given here, so Ninject's default transient scope applies and
					// each resolution gets a new caller.
					Bind<callers.IXapCaller>().To<callers.FakeXapCaller>();
				}
				else {
					Bind<callers.IXapCaller>().To<callers.XapCaller>();	
				}
			}
		}
	}

	public class XapDefinition : IDataProviderDefinition
	{
		/// <summary>
		/// Stays null until setDataProviderDefinitionFactory is called; every method that validates
		/// the factory throws while it is null.
		/// </summary>
		private IXapDefinitionFactory definitionFactory;
		
		public List<IAttributeGroup> getAttributeGroups()
		{
			validateFactory("Tried to get the attribute groups without an initialized factory.");
			return definitionFactory.getAttributeGroups();
		}
		public List<IDiscoveryAttributeGroup> getDiscoveryAttributeGroups()
		{
			validateFactory("Tried to get the discovery attribute groups without an initialized factory.");
			return definitionFactory.getDiscoveryAttributeGroups();
		}
		public List<ITaskHandler> getTaskHandlers()
		{
			validateFactory("Tried to get the taskhandlers without an initialized factory.");
			return definitionFactory.getTaskHandlers();
		}
		public IDataProviderConfigurationVariables getConfigurationVariables()
		{
			// Needs no factory or kernel, so this works before any setup.
			return new XapConfigurationVariables();
		}
		public IDataProviderInitializer getDataProviderInitializer()
		{
			validateFactory("Tried to get the initializer without an initialized factory.");
			return definitionFactory.getDataProviderInitializer();
		}
		
		public IDataProviderDefinitionFactory getDataProviderDefinitionFactory()
		{
			// Returns a new, unbuilt factory on each call without keeping it; it only takes effect
			// once passed to setDataProviderDefinitionFactory.
			return new XapDefinitionFactory(new XapContext());
		}
		
		public void setDataProviderDefinitionFactory(IDataProviderDefinitionFactory dataProviderDefinitionFactory)
		{
			// The cast throws InvalidCastException for any other factory type, while a null
			// argument leaves the field null.
			definitionFactory = (IXapDefinitionFactory)dataProviderDefinitionFactory;
		}
		
		public void build(IApplicationConfiguration applicationConfiguration, IApplicationLogger applicationLogger,
			IEventNotifier eventNotifier, IDataGatheringRunState runState)
		{
			validateFactory("Tried to build the xap definition without an initialized factory.");
			// Must run before the attribute-group, discovery and initializer getters, because they
			// need the kernel this creates.
			definitionFactory.build(applicationConfiguration, applicationLogger, eventNotifier, runState);
		}
		
		private void validateFactory(string message)
		{
			if (null == definitionFactory)
			{
				throw new ApplicationException(message);
			}
		}
	}

	public class XapDefinitionFactory : IXapDefinitionFactory
	{
		private readonly IXapContext xapContext;
		/// <summary>
		/// Null until build runs; a second build replaces it with a new kernel and new singletons.
		/// </summary>
		private IKernel xapKernel;
		
		public XapDefinitionFactory(IXapContext xapContext)
		{
			this.xapContext = xapContext;
		}
		
		public IDataProviderInitializer getDataProviderInitializer()
		{
			validateKernel("Tried to build the xap initializer without an initiated context.");
			// Throws if build has not run yet.
			return xapKernel.Get<IXapInitializer>();
		}
		
		public IDataProviderConfigurationVariables getVariables()
		{
			return new XapConfigurationVariables();
		}
		
		public List<IDiscoveryAttributeGroup> getDiscoveryAttributeGroups()
		{
			validateKernel("Tried to build the xap discovery attribute groups without an initialized context.");
			var gathererTypes = new Type[] {
				typeof(XenApp6NodeDag),
			};

			// Each type is resolved through the kernel. The cast throws InvalidCastException if a
			// listed type does not implement IDiscoveryAttributeGroup.
			return (from type in gathererTypes select (IDiscoveryAttributeGroup) xapKernel.Get(type)).ToList();
		}
		
		public void build(IApplicationConfiguration applicationConfiguration, IApplicationLogger applicationLogger,
			IEventNotifier eventNotifier, IDataGatheringRunState runState)
		{
			// This assignment is the only place the kernel is set, and all the other getters in
			// this factory depend on it.
			xapKernel = xapContext.build(applicationConfiguration, applicationLogger, eventNotifier, runState);
		}
		
		public List<IAttributeGroup> getAttributeGroups()
		{
			validateKernel("Tried to build the xap attribute groups without an initialized context.");
			// The returned list keeps this order. XenApp6NodeDag is listed here and also in the
			// discovery list, and each method resolves it through its own Get call.
			var gathererTypes = new Type[] {
				typeof(XenApp6NodeDag),
				typeof(XenApp6ConfigurationSag),
				typeof(XenApp6AgentConnectionInfo),
				typeof(XenApp6ProcessDetails),
				typeof(XenApp.src.com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups.XenApp6Metaframe),
				typeof(XenApp6ApplicationDetails),
				typeof(XenApp6SecureTicketAuthority),
				typeof(XenApp6IcaSessionDetails),
				typeof(XenApp.src.com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups.XenApp6ImaNetworking),
				typeof(XenApp6LicenseDetails),
				typeof(XenApp6Status),
				typeof(XenApp6ApplicationsSummary),
				typeof(XenApp.src.com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups.XenApp6CriticalServicesStatus),
				typeof(XenApp6SessionDetails),
				typeof(XenApp6SessionSummary),
				typeof(XenApp6UserSummary),
				typeof(XenApp6UserDetails),
				typeof(XenApp6OtherServicesStatus),
				typeof(XenApp6WorkerGroups)
			};

			return (from gathererType in gathererTypes select (IAttributeGroup) xapKernel.Get(gathererType)).ToList();
		}
		
		public List<ITaskHandler> getTaskHandlers()
		{
			validateKernel("Tried to build the task handlers without an initialized context.");
			// Still checks for the kernel even though it returns an empty list.
			return new List<ITaskHandler>();
		}
		
		private void validateKernel(string message)
		{
			if (null == xapKernel)
			{
				throw new ApplicationException(message);
			}
		}
	}

	public class XapInitializer : IXapInitializer
	{
		private readonly IXapCaller _caller;
		
		/// <summary>
		/// The attribute tells Ninject to use this constructor, which receives whichever IXapCaller
		/// Load bound, fake or real.
		/// </summary>
		[Inject]
		public XapInitializer(IXapCaller caller)
		{
			_caller = caller;
		}
		
		public void initialize()
		{
		}
	}
}
