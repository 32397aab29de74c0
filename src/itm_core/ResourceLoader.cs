/*
 * Opens a resource embedded in the executing assembly by its full manifest name and returns it as
 * a stream, which the caller must dispose. A null name, or a name with no matching resource,
 * throws ApplicationException.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class ResourceLoader : IResourceLoader
    {
        public Stream getResourceAsStream(string resourceName)
        {
            if (resourceName == null)
            {
                throw new ApplicationException("resourceName passed in is null.");
            }
            try
            {
                Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                // GetManifestResourceStream returns null for an unknown name. The StreamReader
                // constructor then throws ArgumentNullException, which the catch below turns into
                // an ApplicationException naming the resource.
                System.IO.Stream resourceStream = thisExe.GetManifestResourceStream(resourceName);
                StreamReader resourceReader = new StreamReader(resourceStream);

                return resourceReader.BaseStream;
            }
            catch (ArgumentNullException)
            {
                throw new ApplicationException("The resource [" + resourceName + "] could not be loaded.");
            }
        }
    }
}
