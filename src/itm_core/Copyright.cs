namespace com.ibm.taltavel.agent.valmenia.itm_core {
public class Copyright {

  public static readonly string COPYRIGHT_2004 =
"(C) Copyright IBM Corp. 2004.";
  public static readonly string COPYRIGHT_2005 =
"(C) Copyright IBM Corp. 2005.";
  public static readonly string COPYRIGHT_2006 =
"(C) Copyright IBM Corp. 2006.";
  public static readonly string COPYRIGHT_2007 =
"(C) Copyright IBM Corp. 2007.";
  public static readonly string COPYRIGHT_2008 =
"(C) Copyright IBM Corp. 2008.";
  public static readonly string COPYRIGHT_2009 =
"(C) Copyright IBM Corp. 2009.";
  public static readonly string COPYRIGHT_2010 =
"(C) Copyright IBM Corp. 2010.";
  public static readonly string COPYRIGHT_2011 =
"(C) Copyright IBM Corp. 2011.";

  public static readonly string COPYRIGHT_2004_2005
      = "(C) Copyright IBM Corp. 2004, 2005.";
  public static readonly string COPYRIGHT_2005_2006
      = "(C) Copyright IBM Corp. 2005, 2006.";
  public static readonly string COPYRIGHT_2005_2008
      = "(C) Copyright IBM Corp. 2005, 2008.";
  public static readonly string COPYRIGHT_2004_2008
      = "(C) Copyright IBM Corp. 2004, 2008.";
  public static readonly string COPYRIGHT_2004_2009
	  = "(C) Copyright IBM Corp. 2004, 2009.";
  public static readonly string COPYRIGHT_2005_2009
      = "(C) Copyright IBM Corp. 2005, 2009.";

  /// <summary>
  /// Built when the type initializes and embeds a field declared above it. Static initializers run
  /// in textual order, so if that field moved below this one it would still be null here and would
  /// concatenate as an empty string.
  /// </summary>
  public static readonly string LONG_COPYRIGHT_2005
      = "Licensed Materials - Property of IBM"
      + "  5724-C04 "
      + COPYRIGHT_2011
      + " All Rights Reserved."
      + "  US Government Users Restricted Rights"
      + " - Use, duplication or disclosure restricted"
      + " by GSA ADPSchedule Contract with IBM Corp.";

} //end class Copyright
}
