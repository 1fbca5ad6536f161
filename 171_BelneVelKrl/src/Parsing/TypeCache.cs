/*
 * Stores custom data types per file path, keyed by upper-cased name so that lookups ignore the
 * case of the name. Types are added and cleared one file at a time. Lookups either target one file
 * or scan all files, where the first match in dictionary enumeration order wins. GeTypeInfo
 * returns the first match and lists matches in further files as ambiguous.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Krl.Parsing
{
    public class TypeCache
    {
        /// <summary>
        /// Outer key is the file path exactly as passed, compared case-sensitively; inner key is
        /// the upper-cased type name.
        /// </summary>
        private readonly Dictionary<String, Dictionary<String, CustomDataType>> cach = new Dictionary<String, Dictionary<String, CustomDataType>>();

        /// <summary>
        /// The first add wins: a later AddType for the same file and name in any case, e.g.
        /// "myType" after "MYTYPE", keeps the stored type and its kind.
        /// </summary>
        public void AddType(string file, string name, KnownCustomTypes type, KrlModel model)
        {
            name = name.ToUpper();

            Dictionary<string, CustomDataType> t;

            if (!cach.ContainsKey(file))
            {
                t = new Dictionary<string, CustomDataType>();
                cach[file] = t;
            }
            else
                t = cach[file];

            if (t.ContainsKey(name) == false)
                t.Add(name, new CustomDataType(name, type));
        }

        /// <summary>
        /// Drops every type of that file; an unknown path changes nothing.
        /// </summary>
        public void Clear(string filePath)
        {
            cach.Remove(filePath);
        }

        public CustomDataType GetType(string file, String name)
        {
            name = name.ToUpper();

            if (cach.ContainsKey(file))
            {
                var t = cach[file];

                if (t.ContainsKey(name))
                {
                    return t[name];
                }
            }
            return null;
        }

        /// <summary>
        /// When the name exists in several files, the result depends on dictionary enumeration
        /// order.
        /// </summary>
        public CustomDataType GetType(String name)
        {
            name = name.ToUpper();

            foreach (var f in cach.Values)
            {
                if (f.ContainsKey(name))
                {
                    return f[name];
                }
            }

            return null;
        }

        /// <summary>
        /// Lazy sequence with at most one type per file that defines the name.
        /// </summary>
        public IEnumerable<CustomDataType> GetTypes(String name)
        {
            string nameUpper = name.ToUpper();

            foreach (var f in cach.Values)
            {
                if (f.ContainsKey(nameUpper))
                    yield return f[nameUpper];
            }
        }

        /// <summary>
        /// Same matches as GetTypes(name), filtered to the given kind.
        /// </summary>
        public IEnumerable<CustomDataType> GetTypes(String name, KnownCustomTypes type)
        {
            foreach (var cdt in GetTypes(name))
            {
                if (cdt.Type == type)
                    yield return cdt;
            }
        }

        public bool Contains(String file, String name)
        {
            name = name.ToUpper();

            return (!cach.ContainsKey(file)) ? false : cach[file].ContainsKey(name);
        }

        public bool Contains(String name)
        {
            name = name.ToUpper();

            foreach (var f in cach.Values)
            {
                if (f.ContainsKey(name))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// If the name is defined in files A and B, Type and FilePath come from whichever is
        /// enumerated first and the other is added to AmbiguousTypes; with no match, Type stays
        /// null.
        /// </summary>
        public TypeInfo GeTypeInfo(string name)
        {
            name = name.ToUpper();

            var ti = new TypeInfo();

            foreach (var f in cach)
            {
                if (f.Value.ContainsKey(name))
                {
                    if (ti.Type == null)
                    {
                        ti.Type = f.Value[name];
                        ti.FilePath = f.Key;
                    }
                    else
                        ti.AmbiguousTypes.Add(new TypeInfo() { Type = f.Value[name], FilePath = f.Key });
                }
            }

            return ti;
        }
    }
}
