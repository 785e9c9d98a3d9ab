/*
 * Turns a sequence of objects into comma-separated text: a header row of property names, then one
 * row per object built by reflection over its public properties. The constructor switches the
 * current thread to the invariant culture and Dispose puts the saved culture back, so numbers and
 * dates are written with '.' decimals and fixed patterns while an instance is alive; create and
 * dispose it in one using block on one thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Component.Wellbeing.Contracts.Models;
using static System.Threading.Thread;
using Type = System.Type;

namespace Component.Wellbeing.Data.Processing.Utils
{
    public class WellbeingDataCsvExport : IDisposable
    {
        private readonly CultureInfo _currentCultureBackup;
        
        public WellbeingDataCsvExport()
        {
            _currentCultureBackup = Thread.CurrentThread.CurrentCulture;
            CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

        }
        
        public string CreateCsvData(IEnumerable<object> data)
        {
            try
            {
                var dataList = data.ToList();
                // The header comes from the first element's type only, while each row uses its own
                // object's type. An empty sequence makes First throw, and the catch then returns
                // that message instead of CSV.
                var type = dataList.First().GetType();
                
                // A property named ActivityRecord is replaced in the header by the property names
                // of ActivityRecord, which matches how rows flatten nested objects.
                var csv = string.Join(",", type.GetProperties()
                    .SelectMany(p => p.Name != "ActivityRecord" ? new List<string>
                     { p.Name } : typeof(ActivityRecord).GetProperties().Select(arp => arp.Name)));

                var csvList = new List<string> { csv };
                csvList.AddRange(dataList.Select(CreateCsvFromObject));

                return string.Join("\n", csvList);
            }
            catch (Exception e)
            {
                return e.Message;
            }

        }

        private static string CreateCsvFromObject(object obj)
        {
            return string.Join(",",
                obj.GetType().GetProperties().Select(p => p.GetValue(obj) != null ? GetPropertyString(p.GetValue(obj)) : "null"));
        }

        private static string GetPropertyString(object package)
        {
            var type = package.GetType();

            // Other values recurse, so a nested object adds one column per property. A null value
            // at any depth becomes the literal text null.
            if (type.IsPrimitive || type == typeof(DateTime) || type == typeof(TimeSpan) || type.IsEnum || type == typeof(string))
            {
                return package.ToString();
            }

            return CreateCsvFromObject(package);
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            CurrentThread.CurrentCulture = _currentCultureBackup;
        }
    }
}
