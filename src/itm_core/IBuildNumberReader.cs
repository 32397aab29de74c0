/*
 * Reads a build number and returns it as a string.
 */
using Ninject.ImplementedBy.Attributes;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(BuildNumberReader))]
    public interface IBuildNumberReader {
        string read();
    }
}
