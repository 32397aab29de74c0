/*
 * A type-safe set of configuration keys. There are five fixed instances, and value() returns each
 * one's name. The constructor is private, so no other instances can exist and the keys can be
 * compared by reference.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public sealed class ITMCoreConfiguration : IConfiguration
    {
        public static readonly ITMCoreConfiguration DataCollectionInterval = new ITMCoreConfiguration("DATA_COLLECTION_INTERVAL");
        public static readonly ITMCoreConfiguration LogLevel = new ITMCoreConfiguration("LOG_LEVEL");
        public static readonly ITMCoreConfiguration RecordLimit = new ITMCoreConfiguration("RECORD_LIMIT");
        public static readonly ITMCoreConfiguration InstanceName = new ITMCoreConfiguration("INSTANCE_NAME");
        public static readonly ITMCoreConfiguration StartUpDelay = new ITMCoreConfiguration("STARTUP_DELAY");
        private string val;

        private ITMCoreConfiguration(string val)
        {
            this.val = val;
        }

        public string value()
        {
            return val;
        }
    }
}
