/*
 * Builds PSObject values: a complex one from a dictionary, or a simple one from a single string
 * result.
 */
using System.Collections.Generic;
using System.Management.Automation;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.callers {
    [ImplementedBy(typeof (FakePowerShellCreator))]
    public interface IFakePowerShellCreator {
      
				PSObject createComplex(Dictionary<string, object> theDictionary);
				PSObject createSimple(string result);
    }
}
