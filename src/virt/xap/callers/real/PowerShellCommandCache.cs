/*
 * Keeps command results in memory, keyed by the command's string form and stamped with the time
 * each was stored; callers check HasValueFor before reading and write back with SetValueFor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation;
using com.ibm.taltavel.agent.valmenia.virt.xap.commands;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.callers.real
{
    public class PowerShellCommandCache
    {
        Dictionary<string, CachedPowerShellResult> cache;

        public PowerShellCommandCache()
        {
            cache = new Dictionary<string, CachedPowerShellResult>();
        }

        public virtual bool HasValueFor(XenAppCommand command)
        {
            if (cache.ContainsKey(command.ToString()))
            {
                // An entry is fresh while it is no older than the command's time to live. With a
                // 60 s TTL and an entry stored at T, a query at T+45 s gives T-15 s ≤ T, so fresh;
                // at T+61 s it is stale.
                return DateTime.Now - command.TimeToLive <= cache[command.ToString()].ResultTimestamp;
            }
            return false;
        }

        public virtual Collection<PSObject> GetValueFor(XenAppCommand command)
        {
            CachedPowerShellResult result;
            // A missing key gives null, not an empty collection.
            cache.TryGetValue(command.ToString(), out result);
            return result == null ? null : result.Data;
        }

        public virtual void SetValueFor(XenAppCommand command, Collection<PSObject> value)
        {
            cache[command.ToString()] = new CachedPowerShellResult()
            {
                ResultTimestamp = DateTime.Now,
                Data = value
            };
        }
    }

    public class CachedPowerShellResult
    {
        public DateTime ResultTimestamp { get; set; }

        public Collection<PSObject> Data { get; set; }
    }
}
