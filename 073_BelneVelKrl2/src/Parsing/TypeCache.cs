/*
 * Keeps custom data types per source file in a two-level dictionary keyed by file path, then by
 * name in upper invariant case. Names therefore match regardless of case, while file paths must
 * match exactly. AddType creates a file's table on first use and keeps the first type stored under
 * a name, and Clear drops a whole file's table. Lookups either target one file or scan every file,
 * and GeTypeInfo also reports when the same name exists in several files.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using System.Collections.Generic;

namespace BelneVel.Krl2.Parsing {
    public class TypeCache: IKrlTypeCache {
        private readonly Dictionary<string, Dictionary<string, CustomDataType>> cache =
            new Dictionary<string, Dictionary<string, CustomDataType>>();

        /// <summary>
        /// Example: adding "Foo" and then "FOO" for the same file stores one entry under FOO; the
        /// second call changes nothing.
        /// </summary>
        public void AddType(string file, string name, KnownCustomTypes type) {
            string n = name.ToUpperInvariant();

            Dictionary<string, CustomDataType> perFile;
            if(!cache.ContainsKey(file)) {
                perFile = new Dictionary<string, CustomDataType>();
                cache[file] = perFile;
            } else {
                perFile = cache[file];
            }
            if(!perFile.ContainsKey(n)) {
                perFile.Add(n, new CustomDataType(n, type));
            }
        }

        public void Clear(string filePath) {
            cache.Remove(filePath);
        }

        public bool Contains(string file, string name) {
            string n = name.ToUpperInvariant();
            if(!cache.ContainsKey(file)) {
                return false;
            }
            return cache[file].ContainsKey(n);
        }

        /// <summary>
        /// Returns true if any file defines the name.
        /// </summary>
        public bool Contains(string name) {
            string n = name.ToUpperInvariant();
            foreach(Dictionary<string, CustomDataType> perFile in cache.Values) {
                if(perFile.ContainsKey(n)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The first file met while enumerating the cache supplies Type and FilePath; each further
        /// file holding the name is appended to AmbiguousTypes, whose own entries carry empty
        /// lists.
        /// </summary>
        public TypeInfo GeTypeInfo(string name) {
            string n = name.ToUpperInvariant();
            TypeInfo typeInfo = new TypeInfo();
            foreach(KeyValuePair<string, Dictionary<string, CustomDataType>> perFile 
                    in cache) {
                if(perFile.Value.ContainsKey(n)) {
                    if(typeInfo.Type == null) {
                        typeInfo.Type = perFile.Value[n];
                        typeInfo.FilePath = perFile.Key;
                    } else {
                        typeInfo.AmbiguousTypes.Add(
                            new TypeInfo {
                                Type = perFile.Value[n],
                                FilePath = perFile.Key
                            }
                        );
                    }
                }
            }

            return typeInfo;
        }

        public CustomDataType GetType(string file, string name) {
            string n = name.ToUpperInvariant();
            if(cache.ContainsKey(file)) {
                Dictionary<string, CustomDataType> perFile = cache[file];
                if(perFile.ContainsKey(n)) {
                    return perFile[n];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first match in enumeration order, with no sign of other files defining the
        /// same name; GeTypeInfo reports those.
        /// </summary>
        public CustomDataType GetType(string name) {
            string n = name.ToUpperInvariant();
            foreach(Dictionary<string, CustomDataType> perFile in cache.Values) {
                if(perFile.ContainsKey(n)) {
                    return perFile[n];
                }
            }
            return null;
        }

        /// <summary>
        /// Evaluated lazily: the cache is scanned only when the result is enumerated, so the result
        /// reflects the contents at that time.
        /// </summary>
        public IEnumerable<CustomDataType> GetTypes(string name) {
            string upper = name.ToUpperInvariant();
            foreach(Dictionary<string, CustomDataType> perFile in cache.Values) {
                if(perFile.ContainsKey(upper)) {
                    yield return perFile[upper];
                }
            }
        }

        public IEnumerable<CustomDataType> GetTypes(string name, KnownCustomTypes type) {
            foreach(CustomDataType x in GetTypes(name)) {
                if(x.Type == type) {
                    yield return x;
                }
            }
        }
    }
}
