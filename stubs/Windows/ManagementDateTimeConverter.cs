/*
 * Stand-in for System.Management.ManagementDateTimeConverter.ToDateTime, compiled into the program
 * only off Windows, where the real one throws. It parses a DMTF date, yyyymmddHHMMSS.mmmmmmsUUU
 * with UUU the offset from UTC in minutes, into local time.
 */
using System;
using System.Globalization;

namespace System.Management
{
    public static class ManagementDateTimeConverter
    {
        public static DateTime ToDateTime(string dmtfDate)
        {
            if (dmtfDate == null || dmtfDate.Length != 25 || (dmtfDate[21] != '+' && dmtfDate[21] != '-'))
            {
                throw new ArgumentOutOfRangeException(nameof(dmtfDate), "Not a DMTF date: " + dmtfDate);
            }
            DateTime time = DateTime.ParseExact(dmtfDate.Substring(0, 21), "yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture);
            int offsetMinutes = int.Parse(dmtfDate.Substring(21), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
            return new DateTimeOffset(time, TimeSpan.FromMinutes(offsetMinutes)).LocalDateTime;
        }
    }
}
