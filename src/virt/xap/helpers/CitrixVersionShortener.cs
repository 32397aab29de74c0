namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers
{
	public class CitrixVersionShortener
	{
		public static string Shorten(object version)
		{
			if (null == version)
			{
				return null;
			}
		
			var fullVersion = version.ToString();
			// shorten the version from XA65000 to XA650
			// we only really need the first three characters for that.
			var result = "";
			if (fullVersion.Length >= 3)
			{
				result = string.Format("{0}{1}{2}", fullVersion[0], fullVersion[1], fullVersion[2]);
			}
			return result; 
		}
	}
}
