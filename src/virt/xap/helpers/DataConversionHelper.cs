/*
 * Static converters for raw gathered values: they turn byte counts into KB or MB, keeping -1 as-is
 * and returning null for null or unparsable input, and they strip trailing text after an IPv4
 * address.
 */
using System;
using System.Text.RegularExpressions;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers
{
	public class DataConversionHelper
	{
		public static double? bytesToKB(object bytesObject){
			if(null == bytesObject){
				return null;
			}
			var dbl = 0.0;
			try{
				dbl = Convert.ToDouble(bytesObject.ToString());
			}catch(Exception e){
				return null;
			}
			if(dbl == -1)
			{
				return -1;
			}
			// For example, 2048 gives 2 but 500 gives 0, while bytesToMB has no such floor.
			if(dbl < 1024){
				return 0;	
			}
			return dbl / (1024);
		}
		public static double? bytesToMB(object bytesObject){
			if(null == bytesObject){
				return null;
			}
			var dbl = 0.0;
			try{
				dbl = Convert.ToDouble(bytesObject.ToString());
			}catch(Exception e){
				return null;
			}
			if(dbl == -1)
			{
				return -1;
			}
			return dbl / (1024 * 1024);
		}
		public static string ipv4Fix(object ipv4Object){
			if(ipv4Object == null){
				return null;
			}
			var myMatch = Regex.Match((string)ipv4Object, @"^((?:[0-9]{1,3}\.){3}[0-9]{1,3})(?:.*)$");
			if (myMatch.Success)
			{
				var myGroup = myMatch.Groups[1];
				return myGroup.Value;
			}
			return "-1";
		}
	}
}
