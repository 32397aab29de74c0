/*
 * Writes one log entry a line to standard error, with its time and level. Entries below the level
 * that KXA_LOG_LEVEL names are left out; a value that names no level keeps every entry.
 */
using System;
using com.ibm.taltavel.agent.valmenia.itm_core.enums;

namespace ibm.taltavel.agent.valmenia.itm_core.logging
{
    public class Ras1LogWrapper
    {
        private readonly LogLevels _minimumLevel = LogLevels.Debug;

        public Ras1LogWrapper()
        {
            string name = Environment.GetEnvironmentVariable("KXA_LOG_LEVEL");
            foreach (LogLevels level in Enum.GetValues(typeof(LogLevels)))
            {
                if (string.Equals(level.ToString(), name, StringComparison.OrdinalIgnoreCase))
                {
                    _minimumLevel = level;
                }
            }
        }

        public void log(LogLevels level, string message)
        {
            if (level < _minimumLevel)
            {
                return;
            }
            Console.Error.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} KXA {1}: {2}", DateTime.Now, level.ToString().ToUpperInvariant(), message);
        }
    }
}
