using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;
using BelneVel.Dtms.Common.Xml.DTMInformationSchema;
using BelneVel.Dtms.Common.Xml.DTMInitSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using Jigfdt.Fdt100;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The installed DTMs: each COM-visible DTM class of the program folder's assemblies with each device type its
    /// information document names. The list is kept in a file between runs.
    /// </summary>
    [Serializable]
    public class DtmCatalog : IDtmCatalog
    {
        private List<IDtmProxy> dtmTypes = new List<IDtmProxy>();

        /// <summary>
        /// The file the catalog is saved in.
        /// </summary>
        public static string CatalogFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Fdt", "DtmCatalog.bin"); }
        }

        public DtmTypeCollection DtmTypes
        {
            get { return new DtmTypeCollection(this.dtmTypes); }
        }

        /// <summary>
        /// The saved catalog, or an empty one when none was saved or the file cannot be read.
        /// </summary>
        public IDictionary<string, IDtmProxy> DtmHashKeyToDtmProxyTable
        {
            get
            {
                var table = new Dictionary<string, IDtmProxy>();
                foreach (IDtmProxy dtmType in this.DtmTypes)
                {
                    if (!table.ContainsKey(dtmType.HashKey))
                    {
                        table.Add(dtmType.HashKey, dtmType);
                    }
                }

                return table;
            }
        }

        public bool Contains(IDtmProxy dtmProxy)
        {
            return dtmProxy != null && this.dtmTypes.Any(t => t.HashKey == dtmProxy.HashKey);
        }

        public IEnumerable<IDtmProxy> FindDevices(string manufacturerId, string typeId)
        {
            return this.DtmTypes.Where(dtmType => dtmType.DeviceIdentifications != null
                && dtmType.DeviceIdentifications.DeviceIdentificationList.Any(identification =>
                    string.Equals(identification.IdManufacturer?.Value, manufacturerId, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(identification.IdTypeID?.Value, typeId, StringComparison.OrdinalIgnoreCase)));
        }

        public static DtmCatalog Load()
        {
            try
            {
                if (File.Exists(CatalogFile))
                {
                    using (Stream stream = File.OpenRead(CatalogFile))
                    {
                        return (DtmCatalog)new BinaryFormatter { AssemblyFormat = FormatterAssemblyStyle.Simple }.Deserialize(stream);
                    }
                }
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
            }

            return new DtmCatalog();
        }

        /// <summary>
        /// Writes the catalog for the next run.
        /// </summary>
        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(CatalogFile));
            using (Stream stream = File.Create(CatalogFile))
            {
                new BinaryFormatter { AssemblyFormat = FormatterAssemblyStyle.Simple }.Serialize(stream, this);
            }
        }

        /// <summary>
        /// Adds the DTM types that are not in the catalog yet; the number added.
        /// </summary>
        public int Add(IEnumerable<IDtmProxy> types)
        {
            int added = 0;
            foreach (IDtmProxy type in types)
            {
                if (!this.Contains(type))
                {
                    this.dtmTypes.Add(type);
                    added++;
                }
            }

            return added;
        }

        /// <summary>
        /// Finds the DTMs installed in <paramref name="folder"/> and replaces the list with them.
        /// </summary>
        public void Update(string folder)
        {
            this.dtmTypes = Scan(folder);
        }

        /// <summary>
        /// Finds the DTMs installed in <paramref name="folder"/> and replaces the list with them,
        /// telling <paramref name="progress"/> the percentage done and the file being scanned.
        /// </summary>
        public void Update(string folder, Action<int, string> progress)
        {
            this.dtmTypes = Scan(folder, progress);
        }

        /// <summary>
        /// The catalog entries of the DTM classes in the assemblies of <paramref name="folder"/> that use the FDT interfaces.
        /// </summary>
        public static List<IDtmProxy> Scan(string folder, Action<int, string> progress = null)
        {
            var found = new List<IDtmProxy>();
            var files = Directory.GetFiles(folder, "*.dll").OrderBy(f => f, StringComparer.Ordinal).ToList();
            for (int index = 0; index < files.Count; index++)
            {
                string file = files[index];
                progress?.Invoke(index * 100 / files.Count, Path.GetFileName(file));
                Assembly assembly = LoadFdtAssembly(file);
                if (assembly == null)
                {
                    continue;
                }

                foreach (Type type in LoadableTypes(assembly).Where(IsDtmClass))
                {
                    found.AddRange(CatalogEntries(type));
                }
            }

            return found;
        }

        private static Assembly LoadFdtAssembly(string file)
        {
            try
            {
                Assembly assembly = Assembly.Load(AssemblyName.GetAssemblyName(file));
                return assembly.GetReferencedAssemblies().Any(r => r.Name == typeof(IDtm).Assembly.GetName().Name) ? assembly : null;
            }
            catch (BadImageFormatException)
            {
                return null;
            }
            catch (FileLoadException)
            {
                return null;
            }
            catch (FileNotFoundException)
            {
                return null;
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private static bool IsDtmClass(Type type)
        {
            try
            {
                return type.IsClass && type.IsPublic && !type.IsAbstract && typeof(IDtm).IsAssignableFrom(type) && typeof(IDtmInformation).IsAssignableFrom(type)
                    && type.GetConstructor(Type.EmptyTypes) != null && type.IsDefined(typeof(GuidAttribute), false)
                    && type.GetCustomAttributes(typeof(ComVisibleAttribute), false).Cast<ComVisibleAttribute>().Any(a => a.Value);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        /// <summary>
        /// One entry for each device type the DTM's information document names.
        /// </summary>
        private static IEnumerable<IDtmProxy> CatalogEntries(Type type)
        {
            string information;
            try
            {
                information = ((IDtmInformation)Activator.CreateInstance(type)).GetInformation();
            }
            catch (TargetInvocationException)
            {
                yield break;
            }

            DtmInfo info = DTMInformationRoot.Parse(information).DtmInfo;
            XElement[] elements = XDocument.Parse(information).Descendants().Where(e => e.Name.LocalName == "DtmDeviceType").ToArray();
            DtmDeviceType[] deviceTypes = (info?.DtmDeviceTypes ?? new DtmDeviceTypes[0]).SelectMany(d => d.fdt_DtmDeviceType ?? new DtmDeviceType[0]).ToArray();
            for (int i = 0; i < deviceTypes.Length && i < elements.Length; i++)
            {
                yield return new DtmProxy(type, elements[i].ToString(), new DTMInitRoot { fdt_DtmDeviceType = deviceTypes[i] }.ToString());
            }
        }
    }
}
