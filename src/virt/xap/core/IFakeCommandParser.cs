/*
 * Interface, bound to FakeCommandParser, that turns a standard output string into a collection of
 * PowerShell objects.
 */
using System.Collections.ObjectModel;
using System.Management.Automation;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.core
{
    [ImplementedBy(typeof(FakeCommandParser))]
    public interface IFakeCommandParser
    {
        Collection<PSObject> ParseStandardOut(string standardOut);
    }
}
