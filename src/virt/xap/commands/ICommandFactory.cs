/*
 * Declares the factory that hands out every XenAppCommand the agent can ask for, with one method
 * per query. Most methods take no argument. The rest take a single string, usually a hostname, but
 * GetDatabaseHostName takes a file location, XaApplicationLoadEvaluator a browser name, and
 * XaServerLoadEvaluator and XaSession a subnode key.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.commands
{
    /// <summary>
    /// The enum has exactly two members, SINGLE and MULTIPLE, which take the default underlying
    /// values 0 and 1.
    /// </summary>
    public enum ValueType
    {
        SINGLE,
        MULTIPLE
    }

    /// <summary>
    /// This attribute makes Ninject resolve the interface to CommandFactory, so callers get that
    /// class without an explicit binding.
    /// </summary>
    [ImplementedBy(typeof(CommandFactory))]
    public interface ICommandFactory
    {

        XenAppCommand GetHostname();

        XenAppCommand Executable_CheckTermSrv();

        XenAppCommand Executable_ICAListener();

        XenAppCommand Executable_IMATest();

        XenAppCommand Executable_RequestTicket();

        XenAppCommand Farm();

        XenAppCommand GetCpuTime();

        XenAppCommand GetDatabaseHostName(string fileLocation);

        XenAppCommand GetDatabaseIp(string hostname);

        XenAppCommand GetFQDN();

        XenAppCommand GetLicensingCounter();

        XenAppCommand GetSecureTicketCounter();

        XenAppCommand GetService();

        XenAppCommand GetSnapins();

        XenAppCommand GetWorkerGroups(string hostname);

        XenAppCommand IcaSessionDetails(string hostname);

        XenAppCommand ImaNetworking();

        XenAppCommand MemoryUsed();

        XenAppCommand Metaframe();

        XenAppCommand MetaframeServer(string hostname);

        XenAppCommand MetaframeSessionAnonymous(string hostname);

        XenAppCommand MetaframeSessionDown(string hostname);

        XenAppCommand MetaframeSessionExplicit(string hostname);

        XenAppCommand OperatingSystemMemoryAndUptime(string hostname);

        XenAppCommand RDPPort();

        XenAppCommand SessionProcess();

        XenAppCommand XaApplication(string hostname);

        XenAppCommand XaApplicationLoadEvaluator(string browserName);

        XenAppCommand XaServer(string hostname);

        XenAppCommand XaServerLoad(string hostname);
        
        /// <summary>
        /// Here and in XaSession the argument is a subnode key rather than a hostname, so callers
        /// must pass the key form.
        /// </summary>
        XenAppCommand XaServerLoadEvaluator(string subnodeKey);
        
        XenAppCommand XaSession(string subnodeKey);
        
        XenAppCommand CpuUsageCounter();
    }
}
