/*
 * Registers every attribute group in the shared holder with the client interface, by name, version
 * and handle, then signals that registration is complete.
 */
using System;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
	public class AttributeGroupRegistrar : IAttributeGroupRegistrar {
		private readonly IClientInterface clientInterface;
		private readonly IApplicationLogger applicationLogger;
		private readonly IAttributeGroupsHolder attributeGroupsHolder;

		[Inject]
		public AttributeGroupRegistrar(IClientInterface clientInterface, IApplicationLogger applicationLogger, IAttributeGroupsHolder attributeGroupsHolder) {
			this.clientInterface = clientInterface;
			this.applicationLogger = applicationLogger;
			this.attributeGroupsHolder = attributeGroupsHolder;
		}

		public void register() {
			string attributeGroupName = null;
			foreach (IAttributeGroup attributeGroup in attributeGroupsHolder.get()) {
				attributeGroupName = attributeGroup.getName();
				try {
					// The first group that fails aborts the loop, so later groups are not
					// registered and registrationComplete is not called.
					clientInterface.registerAttrGroup(attributeGroupName, attributeGroup.getVersion(), attributeGroup.getHandle());
					applicationLogger.debug("Registered the attribute group [" + attributeGroupName + "].");
				} catch (Exception cpciException) {
					throw new ApplicationException("Caught a CpciException while trying to register the group [" + attributeGroupName + "].", cpciException);
				}
			}

			try {
				clientInterface.registrationComplete();
			} catch (Exception cpciException) {
				// Only the message is kept here; the caught exception is not attached as the inner
				// exception.
				throw new ApplicationException("Caught a CpciException while trying to complete registration with message: " + cpciException.Message);
			}
		}
	}
}
