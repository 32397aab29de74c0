/*
 * Describes one configuration variable: its key type, its name, and whether it is optional,
 * filtered, or conditional (and if so, its condition).
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IConfigurationVariable {
        IConfiguration getType();
        string getName();
        bool isOptional();
        bool isConditional();
        IVariableCondition getCondition();
				bool isFiltered();
    }
}
