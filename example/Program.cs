/*
 * Imports model files named on the command line into one shared setup and prints that setup as
 * indented JSON. Main checks that arguments come in kind and file pairs, then builds a single
 * RootPfs and M11Importer. Each pair is sent by its kind to an import method, and the result,
 * message and importer status are printed after each one. Every import writes into the same setup,
 * which is serialized once after the last pair. The nested resolver writes lists that carry
 * settings of their own as objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LANNOLOR.MHydro.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace LANNOLOR.MHydro.Import.FromM11.Example
{
    /// <summary>
    /// Does the host program's part: one setup, one importer, one import per KIND FILE pair on the
    /// command line, then the setup printed as JSON.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Both empty and odd argument counts are rejected with exit code 2. For example, "nwk
            // a bnd" has three arguments and fails here before anything is imported.
            if (args.Length == 0 || args.Length % 2 != 0)
            {
                Console.Error.WriteLine("usage: m11import KIND FILE [KIND FILE ...]   KIND: sim sim-settings nwk bnd hd ad rr ecolab da");
                return 2;
            }

            var rootPfs = new RootPfs();
            var importer = new M11Importer(rootPfs);
            for (int i = 0; i < args.Length; i += 2)
            {
                string kind = args[i];
                string file = args[i + 1];
                string message;
                bool imported;
                switch (kind)
                {
                    case "sim":
                        // The two sim kinds call the same method and differ only in the flag: true
                        // for "sim" and false for "sim-settings".
                        imported = importer.Import_Sim11File(file, true, out message);
                        break;
                    case "sim-settings":
                        imported = importer.Import_Sim11File(file, false, out message);
                        break;
                    case "nwk":
                        imported = importer.Import_NetWorkFile(file, out message);
                        break;
                    case "bnd":
                        imported = importer.Import_Bnd11File(file, out message);
                        break;
                    case "hd":
                        imported = importer.ImportHDParameterHD11File(file, out message);
                        break;
                    case "ad":
                        imported = importer.Import_ADFile(file, out message);
                        break;
                    case "rr":
                        imported = importer.Import_RRFile(file, out message);
                        break;
                    case "ecolab":
                        imported = importer.Import_EcoLabFile(file, out message);
                        break;
                    case "da":
                        imported = importer.Import_DAFile(file, out message);
                        break;
                    // An unknown kind ends the run with exit code 2. Pairs before it have already
                    // been imported and printed, but the setup JSON is never written.
                    default:
                        Console.Error.WriteLine("unknown kind: " + kind);
                        return 2;
                }
                Console.WriteLine(kind + " " + file + ": " + imported);
                Console.WriteLine("message: " + message);
                Console.WriteLine("ImporterStatus: " + importer.ImporterStatus);
            }

            // StringEnumConverter writes enum values by name rather than by number.
            var settings = new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                ContractResolver = new ListWithSettingsResolver(),
                Converters = { new StringEnumConverter() }
            };
            Console.WriteLine(JsonConvert.SerializeObject(rootPfs, settings));
            return 0;
        }

        /// <summary>
        /// Writes a list that has settings of its own as an object: its settings and its "Items".
        /// </summary>
        private class ListWithSettingsResolver : DefaultContractResolver
        {
            /// <summary>
            /// Any IList type with no public, non-indexer instance property declared outside
            /// List&lt;&gt;'s assembly keeps the default array contract. A type such as
            /// ADDecayListPfs, which declares GlobalValues, is written as an object instead.
            /// </summary>
            protected override JsonContract CreateContract(Type objectType)
            {
                if (!typeof(IList).IsAssignableFrom(objectType) || !OwnProperties(objectType).Any())
                    return base.CreateContract(objectType);
                JsonObjectContract contract = CreateObjectContract(objectType);
                // This drops members such as Count and Capacity, which come from the framework
                // list types. ToList takes a snapshot first, because removing from the collection
                // while enumerating it would throw.
                foreach (JsonProperty property in contract.Properties.Where(p => p.DeclaringType.Assembly == typeof(List<>).Assembly).ToList())
                {
                    contract.Properties.Remove(property);
                }
                // The provider only reads, since SetValue throws, so this contract works for
                // writing JSON but not for reading it back.
                contract.Properties.Add(new JsonProperty
                {
                    PropertyName = "Items",
                    PropertyType = typeof(IEnumerable),
                    DeclaringType = objectType,
                    ValueProvider = new ItemsValueProvider(),
                    Readable = true
                });
                return contract;
            }

            private static IEnumerable<PropertyInfo> OwnProperties(Type type)
            {
                // Excluding indexed properties drops the list's Item[int] indexer, which the
                // serializer could not read without an index.
                return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.DeclaringType.Assembly != typeof(List<>).Assembly && p.GetIndexParameters().Length == 0);
            }
        }

        private class ItemsValueProvider : IValueProvider
        {
            public object GetValue(object target)
            {
                // The elements are copied into a new List<object> so that "Items" is written as a
                // plain array. Returning the target itself would get this same object contract
                // again and recurse.
                return ((IEnumerable)target).Cast<object>().ToList();
            }

            public void SetValue(object target, object value)
            {
                throw new NotSupportedException();
            }
        }
    }
}
