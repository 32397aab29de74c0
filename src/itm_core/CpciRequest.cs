/*
 * Carries one request exchanged with the client interface as a bag of settable properties: handle,
 * native pointers, integer type, identifiers, action, subnode, response rows, attribute group and
 * error code. A new instance holds only defaults (zero, IntPtr.Zero, null, false) until a caller
 * fills it in. The request handler reads handle to find the data gatherer, id to address its
 * reply, and subnode to pass into gathering.
 */
using System;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
  public class CpciRequest : ICpciRequest
  {

    public static string Copyright =
      "Licensed Materials - Property of IBM."
      + "  5724-C04 "
      + "(C) Copyright IBM Corporation 2011."
      + "  All Rights Reserved."
      + "  US Government Users Restricted Rights"
      + " - Use, duplication or disclosure"
      + "restricted by GSA ADP"
      + " Schedule Contract with IBM Corp.";

    /// <summary>
    /// Integer codes numbered 0 to 5, named for request kinds and request lifecycle events.
    /// </summary>
    public static int SHUTDOWN = 0;
    public static int COLLECTDATA = 1;
    public static int TASKREQUEST = 2;
    public static int REQUESTSTARTED = 3;
    public static int REQUESTSTOPPED = 4;
    public static int RESPONSEDATA = 5;

    /// <summary>
    /// String names for request kinds; nothing in this class ties them to any property.
    /// </summary>
    public static string DEMAND = "DEMAND";
    public static string NON_HISTORICAL_SITUATION = "NON_HISTORICAL_SITUATION";
    public static string HISTORICAL_SITUATION = "HISTORICAL_SITUATION";

    private int fhandle;
    public int handle
    {
      get { return fhandle; }
      set { fhandle = value; }
    }

    /// <summary>
    /// Raw native pointers; this class only stores them and never dereferences or frees them.
    /// </summary>
    private System.IntPtr frequestPointer;
    public System.IntPtr RequestPointer
    {
      get { return frequestPointer; }
      set { frequestPointer = value; }
    }

    private int ftype;
    public int type
    {
      get { return ftype; }
      set { ftype = value; }
    }

    private string fid;
    public string id
    {
      get { return fid; }
      set { fid = value; }
    }

    private string frequestStartedID;
    public string requestStartedID
    {
      get
      {
        return frequestStartedID;
      }
      set
      {
        frequestStartedID = value;
      }
    }

    private System.IntPtr frequestInfoHead;
    public System.IntPtr requestInfoHead
    {
        get
        {
            return frequestInfoHead;
        }
        set
        {
            frequestInfoHead = value;
        }
    }

    private string faction;
    public string action
    {
      get
      {
        return faction;
      }
      set
      {
        faction = value;
      }
    }

    private bool fshuttingDown;
    public bool shuttingDown
    {
        get
        {
            return fshuttingDown;
        }
        set
        {
            fshuttingDown = value;
        }
    }

    private string fsubnode;
    public string subnode
    {
      get
      {
        return fsubnode;
      }
      set
      {
        fsubnode = value;
      }
    }

    /// <summary>
    /// A jagged array, so its inner arrays may differ in length.
    /// </summary>
    private string[][] fresponseData;
    public string[][] responseData
    {
      get
      {
        return fresponseData;
      }
      set
      {
        fresponseData = value;
      }
    }

    private string fattributeGroup;
    public string attributeGroup
    {
      get
      {
        return fattributeGroup;
      }
      set
      {
        fattributeGroup = value;
      }
    }

    private int ferrorCode;
    public int errorCode
    {
      get
      {
        return ferrorCode;
      }
      set
      {
        ferrorCode = value;
      }
    }

    public CpciRequest()
    {
    }
  }
}
