/*
 * Singleton holder for the list of discovery attribute groups, starting empty. set replaces the
 * stored reference, and get returns that same list object rather than a copy. Changes a caller
 * makes to the list are therefore visible to every later get.
 */
using System.Collections.Generic;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    [Singleton]
    public class DiscoveryAttributeGroupsHolder : IDiscoveryAttributeGroupsHolder
    {
        private List<IDiscoveryAttributeGroup> _discoveryAttributeGroups = new List<IDiscoveryAttributeGroup> {};
      
        public void set(List<IDiscoveryAttributeGroup> discoveryAttributeGroups)
        {
            lock (_discoveryAttributeGroups)
            {
                _discoveryAttributeGroups = discoveryAttributeGroups;
            }
        }

        public List<IDiscoveryAttributeGroup> get()
        {
            lock (_discoveryAttributeGroups)
            {
                return _discoveryAttributeGroups;
            }
        }
    }
}
