/*
 * Immutable holder for a variable name and a value, both set once in the constructor and returned
 * as stored.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
public class VariableCondition: IVariableCondition {
    
		private readonly string variableName;
		private readonly string value;
		
		public VariableCondition(string variableName, string value) {
				this.variableName = variableName;
				this.value = value;
		}
		
		public string getVariableName() {
      return variableName;
		}
		
		public string getValue() {
      return value;
		}
}
}
