/*
 * Opens a named resource and returns its contents as a Stream.
 */
using System.IO;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(ResourceLoader))]
    public interface IResourceLoader {
        Stream getResourceAsStream(string resourceName);
    }
}
