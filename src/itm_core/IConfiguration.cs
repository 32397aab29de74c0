/*
 * Configuration key object passed to IConfigurationReader; value() returns its string form.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IConfiguration
    {
        string value();
    }
}
