using System;

namespace com.ibm.taltavel.agent.valmenia.itm_core.attribute {
	/// <summary>
	/// Marks the request handler source that answers task requests.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public class TaskAttribute : Attribute {
	}
}
