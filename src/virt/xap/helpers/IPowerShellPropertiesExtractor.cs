/*
 * Converts PowerShell result objects into string-keyed dictionaries and is bound to
 * PowerShellPropertiesExtractor. extractFirst yields one dictionary, while the two extractAll
 * variants return a whole collection of dictionaries. Those two variants share an identical
 * signature, so the compiler cannot catch a caller who picks the wrong one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers
{
    [ImplementedBy(typeof(PowerShellPropertiesExtractor))]
    public interface IPowerShellPropertiesExtractor
    {
        Dictionary<string, object> extractFirst(Collection<PSObject> psObjects);

        Collection<Dictionary<string, object>> extractAll(Collection<PSObject> psObjects);

        Collection<Dictionary<string, object>> extractAllWithEmptyDefault(Collection<PSObject> psObjects);
    }
}
