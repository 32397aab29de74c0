/*
 * Writes one log entry a line to standard error, with its time and level.
 */
using System;
using com.ibm.taltavel.agent.valmenia.itm_core.enums;

namespace ibm.taltavel.agent.valmenia.itm_core.logging
{
    public class Ras1LogWrapper
    {
        public void log(LogLevels level, string message)
        {
            Console.Error.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} KXA {1}: {2}", DateTime.Now, level.ToString().ToUpperInvariant(), message);
        }
    }
}
