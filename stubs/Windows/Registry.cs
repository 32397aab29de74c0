/*
 * Stand-in for Microsoft.Win32.Registry.GetValue, compiled into the program only off Windows, where
 * the registry does not exist. It reads the values from the "registry" section of the host data
 * file named by KXA_HOST_DATA: a key's full name maps to its values; a list is a multi-string, a
 * text is a string whose %NAME% parts are expanded from the environment, a number is a DWORD. As
 * on Windows, a missing key gives null and a missing value gives the default value.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Microsoft.Win32
{
    public static class Registry
    {
        public static object GetValue(string keyName, string valueName, object defaultValue)
        {
            string path = Environment.GetEnvironmentVariable("KXA_HOST_DATA");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }

            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
            {
                JsonElement keys, key, value;
                if (!document.RootElement.TryGetProperty("registry", out keys))
                {
                    return null;
                }
                key = keys.EnumerateObject().FirstOrDefault(k => string.Equals(k.Name, keyName, StringComparison.OrdinalIgnoreCase)).Value;
                if (key.ValueKind != JsonValueKind.Object)
                {
                    return null;
                }
                value = key.EnumerateObject().FirstOrDefault(v => string.Equals(v.Name, valueName ?? "", StringComparison.OrdinalIgnoreCase)).Value;
                switch (value.ValueKind)
                {
                    case JsonValueKind.Array:
                        return value.EnumerateArray().Select(entry => entry.ToString()).ToArray();
                    case JsonValueKind.String:
                        return Environment.ExpandEnvironmentVariables(value.GetString());
                    case JsonValueKind.Number:
                        return value.GetInt32();
                    default:
                        return defaultValue;
                }
            }
        }
    }
}
