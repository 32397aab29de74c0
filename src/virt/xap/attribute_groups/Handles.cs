/*
 * Numeric handles for the XenApp 6 attribute groups, one per group, and each gatherer's getHandle
 * returns its own constant. The 21 values run from 1000 to 3000 in steps of 100, with no value
 * repeated.
 */
namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
  /// <summary>
  /// Members are const, so their values are compiled into every assembly that reads them; changing
  /// a number means rebuilding those assemblies as well.
  /// </summary>
  public class Handles
  {
    public const int XEN_APP_6_NODE_DAG = 1000;

    public const int XEN_APP_6_CONFIGURATION_SAG = 1100;

    public const int XEN_APP_6_AGENT_CONNECTION_INFO = 1200;

    public const int XEN_APP_6_PROCESS_DETAILS = 1300;

    public const int XEN_APP_6_METAFRAME = 1400;

    public const int XEN_APP_6_SECURE_TICKET_AUTHORITY = 1500;

    public const int XEN_APP_6_LICENSE_DETAILS = 1600;

    public const int XEN_APP_6_IMA_NETWORKING = 1700;

    public const int XEN_APP_6_ICA_SESSION_DETAILS = 1800;

    public const int XEN_APP_6_STATUS = 1900;

    public const int XEN_APP_6_APPLICATION_DETAILS = 2000;

    public const int XEN_APP_6_APPLICATIONS_SUMMARY = 2100;

    public const int XEN_APP_6_CRITICAL_SERVICES_STATUS = 2200;

    public const int XEN_APP_6_OTHER_SERVICES_STATUS = 2300;

    public const int XEN_APP_6_SESSION_DETAILS = 2400;

    public const int XEN_APP_6_SESSION_SUMMARY = 2500;

    public const int XEN_APP_6_STREAMING_SESSION_DETAILS = 2600;

    public const int XEN_APP_6_STREAMING_SESSION_SUMMARY = 2700;

    public const int XEN_APP_6_USER_DETAILS = 2800;

    public const int XEN_APP_6_USER_SUMMARY = 2900;

    public const int XEN_APP_6_WORKER_GROUPS = 3000;

  }
}
