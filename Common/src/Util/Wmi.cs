/*
 * Runs single-property WMI queries built with string formatting and returns the value from the
 * first matching object. GetValueFrom and GetValueFromWhere use the default scope and log the
 * query. They turn any exception into a logged error and String.Empty. GetValueFromScope queries
 * the root\WMI namespace, returns the raw object and lets exceptions reach the caller.
 */
using System;
using System.Linq;
using System.Management;
using com.bravarex.piwis.Common.Logging;

namespace com.bravarex.piwis.Common.Util
{
    public class Wmi
    {
        /// <summary>
        /// The select argument is both the queried property and the indexer key on each result, so
        /// it must be a single property name. No matching instance gives null, not String.Empty.
        /// </summary>
        public static String GetValueFrom(String from, String select)
        {
            try
            {
                var query = new ObjectQuery(
                    String.Format("SELECT {0} FROM {1}", select, from));
                Logger.LogDebug("Wmi.GetValueFrom() query: {0}", query.QueryString);
                using (var searcher = new ManagementObjectSearcher(query))
                {
                    // A null property value makes ToString throw, and the catch below turns that
                    // into String.Empty.
                    return (from ManagementObject mo in searcher.Get() select mo[@select].ToString()).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Wmi.GetValueFrom() error", ex);
            }

            return String.Empty;
        }

        /// <summary>
        /// Returns the value uncast, so callers convert it themselves; it is null when nothing
        /// matches.
        /// </summary>
        public static object GetValueFromScope(String from, String select)
        {
            const String colData = @"root\WMI";
            var query = String.Format("SELECT {0} FROM {1}", select, from);
            using (var searcher = new ManagementObjectSearcher(colData, query))
            {
                return (from ManagementObject mo in searcher.Get() select mo[@select]).FirstOrDefault();
            }
        }

        public static String GetValueFromWhere(String select, String @from, String @where)
        {
            try
            {
                var query = new ObjectQuery(String.Format("SELECT {0} FROM {1} WHERE {2}", @select, @from, @where));
                Logger.LogDebug("Wmi.GetValueFromWhere() query: {0}", query.QueryString);
                using (var searcher = new ManagementObjectSearcher(query))
                {
                    return (from ManagementObject mo in searcher.Get() select mo[@select].ToString()).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Wmi.GetValueFromWhere() error", ex);
            }

            return String.Empty;
        }
    }
}
