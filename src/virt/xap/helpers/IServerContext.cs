/*
 * Looks up a zone name and a farm name from a hostname.
 */
namespace com.ibm.taltavel.agent.valmenia.virt.xap.helpers
{
    public interface IServerContext
    {
        string getZoneName(string hostname);

        string getFarmName(string hostname);
    }
}
