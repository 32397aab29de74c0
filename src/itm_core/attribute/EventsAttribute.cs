using System;

namespace com.ibm.taltavel.agent.valmenia.itm_core.attribute {
	/// <summary>
	/// Marks the event queue and thread pool shared by the event notifier and the event loop.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public class EventsAttribute : Attribute {
	}
}
