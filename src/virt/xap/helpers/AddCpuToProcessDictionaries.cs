/*
 * Adds a CPU load percentage and an account name to each process dictionary, alongside dictionary,
 * ITM time and performance-counter helpers. AddCpu runs the CPU-time and session PowerShell
 * commands on every call, matches each process to a CPU row by ProcessId and to a session row by
 * SessionId, and derives load as the CPU-seconds difference times 100 over the seconds between
 * update times. The readings it compares against stay in instance fields between calls, so each
 * result depends on earlier calls on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.callers;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;
using Ninject;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers{
	public class AddCpuToProcessDictionaries : IAddCpuToProcessDictionaries{
	
		private readonly IXapCaller _xapCaller;
		private readonly IPowerShellPropertiesExtractor _powerShellPropertiesExtractor;
		private readonly ICommandFactory _commandFactory;
		private readonly IApplicationLogger _applicationLogger;
		
		/// <summary>
		/// Baseline CPU rows from an earlier call; null until the first AddCpu, and replaced only
		/// when a call sees fresh update times.
		/// </summary>
		private Collection<Dictionary<string, object>> _prevCpuTimeDictionaries;
		private bool _newData = false;
		private DateTime? _prevRunCurrUpdateTime = null;
		
		[Inject]
		public AddCpuToProcessDictionaries(IApplicationLogger applicationLogger, IXapCaller xapCaller,
			IPowerShellPropertiesExtractor powerShellPropertiesExtractor, ICommandFactory commandFactory)
		{
			_xapCaller = xapCaller;
			_powerShellPropertiesExtractor = powerShellPropertiesExtractor;
			_commandFactory = commandFactory;
			_applicationLogger = applicationLogger;
		}
		
		
		/// <summary>
		/// Add CPU to the dictionaries for each running process in the
		/// processList.
		/// </summary>
		/// <param name="processes">Processes on the node and applications being run by a process.</param>
		/// <param name="subnodekey">Subnodekey based on node instance for discovering processes associated with a node.
		/// Not used by this script.</param>
		public Collection<Dictionary<string, object>> AddCpu(Collection<Dictionary<string, object>> processes, string subnodekey){
			_applicationLogger.debug("enter AddCpu()");

			_newData = false;
			var cpuTimeDictionaries = _powerShellPropertiesExtractor.extractAll(_xapCaller.CallPowershell(_commandFactory.GetCpuTime(), false));
			var sessionDictionaries = _powerShellPropertiesExtractor.extractAll(_xapCaller.CallPowershell(_commandFactory.XaSession(subnodekey), false));

			// On the first call the baseline is these same rows, so elapsed seconds are 0 and
			// every matched process gets 0 percent.
			if(_prevCpuTimeDictionaries == null){
				_prevCpuTimeDictionaries = cpuTimeDictionaries;
			}

			string myId;
			Dictionary<string, object> currentDictionary;
			Dictionary<string, object> prevDictionary;
			double currentCpuTime;
			double prevCpuTime;
			DateTime? currentUpdateTime;
			DateTime? prevUpdateTime;
			double cpuDiff;
			double seconds;
			string mySessionId;
			Dictionary<string, object> mySessions;
			
			foreach(Dictionary<string, object> process in processes){
				myId = ""+DictionaryHelpers.SafelyGet(process, "Name");
				
				// it's possible to have processes with a null/empty key (issue 16716).
				// If this process doesn't have a Name key/value pair, then we return
				// to not add CPU, in case the process list is corrupted.
				if(String.IsNullOrEmpty(myId)){
					// Processes before this one are already filled in, later ones are left
					// untouched, and the baseline is not advanced.
					return processes;
				}

				var myPid = "" + DictionaryHelpers.SafelyGet(process, "ProcessId");
				// A pid with no row gets an empty dictionary, never null, whose CPUTime parses to
				// -1 and UpdateTime to null, so that process ends with 0 percent.
				currentDictionary = getDictionaryFor(cpuTimeDictionaries, "Id", myPid);
				prevDictionary = getDictionaryFor(_prevCpuTimeDictionaries, "Id", myPid);
				if(currentDictionary != null && prevDictionary != null){
					currentCpuTime = stringToDouble(currentDictionary, "CPUTime");
					prevCpuTime = stringToDouble(prevDictionary, "CPUTime");
					currentUpdateTime = getDateTime(currentDictionary, "UpdateTime");
					prevUpdateTime = getDateTime(prevDictionary, "UpdateTime");
					cpuDiff = -1;
					if(currentCpuTime > -1 && prevCpuTime > -1){
						cpuDiff = (currentCpuTime - prevCpuTime);
					}
					if(currentUpdateTime.HasValue && prevUpdateTime.HasValue){
						seconds = (currentUpdateTime - prevUpdateTime).Value.TotalSeconds;
						// Zero or negative elapsed time, as when both rows are the same reading,
						// gives 0 instead of a division.
						if(seconds > 0){
							if(_prevRunCurrUpdateTime != currentUpdateTime) {
								_newData = true;
							}
							// Example: CPUTime 12.5 then 14.0 with update times 10 seconds apart
							// gives 1.5 × 100 / 10 = 15 percent.
							double? cpuUsage = ((cpuDiff * 100) / seconds);
							// Dictionary.Add throws if the key is already present, so each process
							// dictionary may pass through AddCpu only once; the same holds for
							// AccountDisplayName.
							process.Add("PercentCpuLoad", cpuUsage);
						}
						else{
							process.Add("PercentCpuLoad", 0d);
						}
					}else{
						process.Add("PercentCpuLoad", 0d);
					}
					// Updated per process, so the first process of a call is compared with the
					// last matched one of the previous call, and later ones with the process
					// before them.
					_prevRunCurrUpdateTime = currentUpdateTime;
				}
				mySessionId = "" + DictionaryHelpers.SafelyGet(process, "SessionId");
				// No session row means an empty dictionary, so AccountDisplayName is added as
				// null.
				mySessions = getDictionaryFor(sessionDictionaries, "SessionId", mySessionId);
				process.Add("AccountDisplayName", DictionaryHelpers.SafelyGet(mySessions, "AccountName"));
			}
			
			// With no fresh update time the old baseline stays, so the next call measures over a
			// longer span against the same rows.
			if(_newData){
				_prevCpuTimeDictionaries = cpuTimeDictionaries;
			}

			return processes;
		}
		
		
		/// <summary>
		/// Find the dictionary object in dictionaries where key equals value.
		/// </summary>
		/// <param name="dictionaries">List of dictionaries to look through</param>
		/// <param name="key">key to look for in each dictionaries</param>
		/// <param name="value">value to match for dictionary with key</param>
		/// <returns>The dictionary object that matches</returns>
		private Dictionary<string, object> getDictionaryFor(Collection<Dictionary<string, object>> dictionaries, string key, string value){
			// Values are compared as text, so a numeric Id of 4 matches the pid "4"; rows without
			// the key are skipped and the first match wins.
			Dictionary<string, object> result = dictionaries.Where(dictionary => DictionaryHelpers.SafelyGet(dictionary, key) != null &&
			                             	  DictionaryHelpers.SafelyGet(dictionary, key).ToString().Equals(value)).FirstOrDefault();
			if(result == null){
				result = new Dictionary<string, object>();
			}
			return result;
		}
		
		/// <summary>
		/// Uses the current culture unless a format is given, so "1,5" reads as 1.5 under a
		/// comma-decimal culture; a missing key or unparseable text gives -1.
		/// </summary>
		public double stringToDouble(Dictionary<string, object> dict, string key, NumberFormatInfo numberFormat = null){
			var stringVal = ""+DictionaryHelpers.SafelyGet(dict, key);
			double x = -1;
			if (numberFormat == null){
				numberFormat = CultureInfo.CurrentCulture.NumberFormat;
			}
			return Double.TryParse(stringVal, NumberStyles.Float, numberFormat, out x) ? x : -1;
		}
		
		private DateTime? getDateTime(Dictionary<string, object> dict, string key){
			DateTime result = new DateTime();
			try{
				result = DateTime.Parse(""+DictionaryHelpers.SafelyGet(dict, key));
			}catch(Exception e){
				return null;
			}
			return result;
		}
	}
}
namespace XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers {
	public static class DictionaryHelpers {
		/// <summary>
		/// A missing key, a null key or a null dictionary all end in default(TValue), because the
		/// exception is swallowed.
		/// </summary>
		public static TValue SafelyGet<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
		{
			TValue value;
			try
			{
				dictionary.TryGetValue(key, out value);
			} catch(Exception e) {
				value = default(TValue);
			}
			return value;
		}
		
		public static int SafelyGet<TKey>(this Dictionary<TKey, int> dictionary, TKey key)
		{
			int value;
			bool success = dictionary.TryGetValue(key, out value);
			if(!success){
				return -1;
			}
			return value;
		}
		
		/// <summary>
		/// A stored -1 counts as no value yet and is replaced: -1 then 2.5 gives 2.5, while 1 then
		/// 2.5 gives 3.5.
		/// </summary>
		public static void SafelyIncrement<TKey>(this Dictionary<TKey, double> dictionary, TKey key, double valueToAdd){
			double value;
			bool success = dictionary.TryGetValue(key, out value);
			if(!success){
				dictionary.Add(key, valueToAdd);
			}else{
				if(value.Equals(-1)){
					dictionary[key] = valueToAdd;
				}else{
					dictionary[key] = (value + valueToAdd);
				}
			}
		}
		
		/// <summary>
		/// Text between the first pair of quotes: a "b" c gives b; text with no quote comes back
		/// whole, and an empty value gives null.
		/// </summary>
		public static string SafelyGetFirstQuote<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key) where TValue : class{
			var value = ""+dictionary.SafelyGet(key);
			if(String.IsNullOrEmpty(value)){
				return null;
			}
			var quoteSplit = value.Split('\"');
			return quoteSplit.Length > 1 ? quoteSplit[1] : value;
		}
		
		/// <summary>
		/// Text inside the second pair of quotes, which needs at least four quote-split parts;
		/// otherwise the whole text comes back, and an empty value gives an empty string, not null.
		/// </summary>
		public static string SafelyGetSecondQuote<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key) where TValue : class{
			var value = ""+dictionary.SafelyGet(key);
			if(String.IsNullOrEmpty(value)){
				return "";
			}
			var quoteSplit = value.Split('\"');
			return quoteSplit.Length > 3 ? quoteSplit[3] : value;
		}
		
		/// <summary>
		/// Drops the text before the first quote and rejoins the rest with its quotes: say "hi" now
		/// gives hi" now.
		/// </summary>
		public static string SafelyGetFirstToLastQuote<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key) where TValue : class{
			var value = ""+dictionary.SafelyGet(key);
			if(String.IsNullOrEmpty(value)){
				return "";
			}
			var quoteSplit = value.Split('\"');
			if (quoteSplit.Length > 1)
			{
				var val = "";
				for(var x = 1; x < quoteSplit.Length; x++)
				{
					val += quoteSplit[x];
					if(x < (quoteSplit.Length - 1))
					{
						val += "\"";
					}
				}
				return val;
			}
			return value;
		}
	}
}

namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers {
	public class ITMTimeConverter {
		/// <summary>
		/// Subtracts 1900 years and writes the year with at least three digits, so 1999 becomes 099
		/// and 2010 becomes 110; unparseable text gives null, but a year of 1900 or earlier makes
		/// AddYears throw outside the try.
		/// </summary>
		public static string convertDateTimeStringToITMString(string dateTime){
			var dt = new DateTime();
			try{
				dt = DateTime.Parse(dateTime);
			}catch(Exception e){
				return null;
			}
			var itmDate = dt.AddYears(-1900);
			return itmDate.ToString("yyyMMddHHmmssfff");
		}

	}
}

namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers {
	
	public class PerformanceCounterListBuilder : IPerformanceCounterListBuilder {
		
		private readonly Dictionary<string, PerformanceCounterHelper> _perfCounterList;
		private readonly IApplicationLogger _applicationLogger;
		
		[Inject]
		public PerformanceCounterListBuilder(IApplicationLogger applicationLogger){
			_applicationLogger = applicationLogger;
			_perfCounterList = new Dictionary<string, PerformanceCounterHelper>();
		}
		
		public void resetJustCalledOnList(){
			foreach(var entry in _perfCounterList){
				entry.Value._justCalled = false;
			}
		}
		
		/// <summary>
		/// Removes every counter not read since the last resetJustCalledOnList; the keys are copied
		/// to a list first because the dictionary cannot change while it is enumerated.
		/// </summary>
		public void cleanList()
		{
			var cleanupList = _perfCounterList.Where(entry => !entry.Value._justCalled).Select(entry => entry.Key).ToList();
			foreach(var key in cleanupList){
				_perfCounterList.Remove(key);
			}
		}
		
		/// <summary>
		/// True only when a counter is created; an empty name, an existing name or a failing
		/// PerformanceCounterHelper constructor gives false.
		/// </summary>
		public bool AddCounter(string instanceName){
			if (String.IsNullOrEmpty(instanceName))
			{
				return false;
			}
			try{
				if(!_perfCounterList.ContainsKey(instanceName)){
					_perfCounterList.Add(instanceName,new PerformanceCounterHelper(instanceName));
					return true;
				}
			}catch(Exception e){

			}
			return false;
		}
		
		/// <summary>
		/// Flags the counter as read before sampling; an unknown name or a failing read gives 0.
		/// </summary>
		public float NextValue(string instanceName){
			try{
				_perfCounterList[instanceName]._justCalled = true;
				return _perfCounterList[instanceName]._performanceCounter.NextValue();
			}catch(Exception e){
				return 0;
			}
		}
		
		public PerformanceCounterHelper getEntry(string instanceName){
			if(_perfCounterList.ContainsKey(instanceName)){
				return _perfCounterList[instanceName];
			}
			return null;
		}
		public int getSize(){
			return _perfCounterList.Count;
		}
		
	}
	
}
