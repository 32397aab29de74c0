/*
 * Pairs a product code with the list of configuration variables a data provider declares.
 */
using System.Collections.Generic;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IDataProviderConfigurationVariables {
        string getProductCode();
        List<IConfigurationVariable> getVariables();
    }

}
