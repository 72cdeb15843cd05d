// Stand-in for the file bridges' readers: every bridge stand-in reads its file as JSON through this
// one reader, the JSON property names being the member names of the objects it fills.
using System;
using System.IO;
using System.Linq;
using LANNOLOR.Mike1D.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace LANNOLOR.Mike1D.M11Bridge
{
    /// <summary>
    /// Reads a setup file written as JSON into the objects a bridge fills.
    /// </summary>
    public static class BridgeFileReader
    {
        /// <summary>
        /// Fills each target with the members of the file that it has, reusing the objects it
        /// already holds. A member typed as an interface or abstract class names its class in
        /// "$type" by the short class name; without it, the one implementation that the others
        /// derive from is taken. A relative file path is taken against the file's own folder, and
        /// a string read into a class with a constructor taking one string is passed to it.
        /// </summary>
        public static void Populate(IFilePath filePath, params object[] targets)
        {
            string fullPath = filePath.FullFilePath;
            JObject content = JObject.Parse(File.ReadAllText(fullPath));
            JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto,
                MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead,
                SerializationBinder = new ShortNameBinder(),
                ContractResolver = new ImplementationResolver(),
                ObjectCreationHandling = ObjectCreationHandling.Auto,
                Converters =
                {
                    new FilePathConverter(Path.GetDirectoryName(fullPath)),
                    new StringConstructedConverter(),
                    new StringEnumConverter()
                }
            });
            foreach (object target in targets)
            {
                using (JsonReader reader = content.CreateReader())
                {
                    serializer.Populate(reader, target);
                }
            }
        }

        private static readonly Type[] StandInTypes = typeof(BridgeFileReader).Assembly.GetTypes();

        private static bool IsStandIn(Type type)
        {
            return type.Assembly == typeof(BridgeFileReader).Assembly;
        }

        /// <summary>
        /// Finds a class by its short name (or its full name) among the stand-ins.
        /// </summary>
        private class ShortNameBinder : ISerializationBinder
        {
            public Type BindToType(string assemblyName, string typeName)
            {
                Type[] matches = StandInTypes.Where(t => t.FullName == typeName).ToArray();
                if (matches.Length == 0)
                    matches = StandInTypes.Where(t => t.Name == typeName && !t.IsAbstract && !t.IsInterface).ToArray();
                if (matches.Length != 1)
                    throw new JsonSerializationException($"\"$type\": \"{typeName}\" names {(matches.Length == 0 ? "no" : "more than one")} class");
                return matches[0];
            }

            public void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                assemblyName = null;
                typeName = serializedType.Name;
            }
        }

        /// <summary>
        /// For an interface or abstract class of the stand-ins, takes the contract of the one
        /// implementation that all other implementations derive from.
        /// </summary>
        private class ImplementationResolver : DefaultContractResolver
        {
            public override JsonContract ResolveContract(Type type)
            {
                if ((type.IsInterface || type.IsAbstract) && IsStandIn(type))
                {
                    Type[] implementations = StandInTypes.Where(t => !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters && type.IsAssignableFrom(t)).ToArray();
                    Type[] roots = implementations.Where(t => !implementations.Any(o => o != t && o.IsAssignableFrom(t))).ToArray();
                    if (roots.Length == 1 && implementations.All(t => roots[0].IsAssignableFrom(t)))
                        return base.ResolveContract(roots[0]);
                }
                return base.ResolveContract(type);
            }
        }

        /// <summary>
        /// Reads a file path from a string, relative paths taken against the folder of the file read.
        /// </summary>
        private class FilePathConverter : JsonConverter
        {
            private readonly string _baseDirectory;

            public FilePathConverter(string baseDirectory)
            {
                _baseDirectory = baseDirectory;
            }

            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(IFilePath) || objectType == typeof(FilePath);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return reader.TokenType == JsonToken.Null ? null : new FilePath((string)reader.Value, _baseDirectory);
            }

            public override bool CanWrite
            {
                get { return false; }
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Reads a string into a stand-in class through its constructor taking one string (an
        /// expression from its text, say); any other value is read member by member.
        /// </summary>
        private class StringConstructedConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return IsStandIn(objectType) && objectType.IsClass && !objectType.IsAbstract && objectType.GetConstructor(new[] { typeof(string) }) != null;
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                if (reader.TokenType == JsonToken.String)
                    return Activator.CreateInstance(objectType, (string)reader.Value);
                object value = existingValue ?? serializer.ContractResolver.ResolveContract(objectType).DefaultCreator();
                serializer.Populate(reader, value);
                return value;
            }

            public override bool CanWrite
            {
                get { return false; }
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
