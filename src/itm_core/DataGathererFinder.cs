/*
 * Looks up a data gatherer by its numeric handle among the groups held by the attribute groups
 * holder. It returns the first one whose getHandle matches. When none matches, it throws an
 * ApplicationException that names the handle, so callers never receive null.
 */
using System;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class DataGathererFinder : IDataGathererFinder
    {
        private readonly IAttributeGroupsHolder _attributeGroupsHolder;

        [Inject]
        public DataGathererFinder(IAttributeGroupsHolder attributeGroupsHolder)
        {
            _attributeGroupsHolder = attributeGroupsHolder;
        }

        public IDataGatherer find(int handle)
        {
            IDataGatherer dg = (IDataGatherer)_attributeGroupsHolder.get().Find(dataGatherer => dataGatherer.getHandle() == handle);
            if (null == dg)
            {
                throw new ApplicationException("Could not find the data gatherer for the handle [" + handle + "].");
            }
            return dg;
        }
    }
}
