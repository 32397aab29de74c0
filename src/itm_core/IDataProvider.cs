/*
 * Data provider entry point with a single run() method, which Ninject binds to DataProvider.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(DataProvider))]
    public interface IDataProvider {

        void run();
    }
}
