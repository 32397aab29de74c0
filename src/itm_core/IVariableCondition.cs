/*
 * A condition that pairs a variable name with a value.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
	public interface IVariableCondition {
		string getVariableName();
		string getValue();
	}
}
