/*
 * Reports a development environment only when the TEST_SUITE variable, with surrounding spaces
 * trimmed, is exactly TRUE.
 */
using System;

namespace com.ibm.taltavel.agent.valmenia.virt.xap
{
    public class EnvironmentContext
    {
        public static bool IsDevelopmentEnvironment()
        {
            var variable = Environment.GetEnvironmentVariable("TEST_SUITE");
            // The comparison is case-sensitive: " TRUE " gives true, while "true" or an unset
            // variable gives false.
            return (variable != null && variable.Trim().Equals("TRUE"));
        }
    }
}
