/*
 * Numbers the log levels 1 to 5, from Debug at 1 up to Fatal at 5.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core.enums {
    public enum LogLevels {
        Debug = 0x1,
        Info = 0x2,
        Warn = 0x3,
        Error = 0x4,
        Fatal = 0x5
    }

}
