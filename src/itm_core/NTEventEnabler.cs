/*
 * Sets the WIN_HOST=true property on every node of every discovery attribute group through the
 * client interface, then asks the client to push a configuration update. One property send is made
 * per node, so groups with no nodes send nothing. A nonzero return code from the update is logged
 * as an error and not thrown.
 */
using System.Collections.Generic;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class NTEventEnabler : INTEventsEnabler
    {
        public const string PropertyKey = "WIN_HOST";
        public const string PropertyValue = "true"; 
        
        private readonly IDiscoveryAttributeGroupsHolder _discoveryAttributeGroupsHolder;
        private readonly IClientInterface _clientInterface;
        private readonly IApplicationLogger _applicationLogger;

        [Inject]
        public NTEventEnabler(IDiscoveryAttributeGroupsHolder _discoveryAttributeGroupsHolder, IClientInterface clientInterface, IApplicationLogger applicationLogger)
        {
            // The parameter has the same name as the field, so "this." is needed to assign the
            // field rather than the parameter to itself.
            this._discoveryAttributeGroupsHolder = _discoveryAttributeGroupsHolder;
            _clientInterface = clientInterface;
            _applicationLogger = applicationLogger;
        }

        public void enableNTEvents()
        {
            List<IDiscoveryAttributeGroup> discoveryAttributeGroups = _discoveryAttributeGroupsHolder.get();

            foreach (IDiscoveryAttributeGroup discoveryAttributeGroup in discoveryAttributeGroups)
            {
                foreach (string node in discoveryAttributeGroup.getNodes())
                {
                    _clientInterface.sendSubnodeProperty(PropertyKey, PropertyValue, discoveryAttributeGroup.getType(), node);
                }
            }

            int returnCode = _clientInterface.sendUpdateConfiguration(false);

            // Only the update's return code is checked here, and a failure is reported only
            // through the log.
            if (returnCode != 0)
            {
                _applicationLogger.error("Could not send force_nt_event_update property.");
            }
             
        }
    }
}
