/*
 * A data gatherer that also reports an affinity, a type and a sequence of node names.
 */
using System.Collections.Generic;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IDiscoveryAttributeGroup: IDataGatherer, IAttributeGroup {
		string getAffinity();
		string getType();
		IEnumerable<string> getNodes();
    }
}
