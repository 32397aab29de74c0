/*
 * Finds the data gatherer for an attribute group handle.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(DataGathererFinder))]
    public interface IDataGathererFinder {
        IDataGatherer find(int handle);
    }
}
