/*
 * Serves safety-device records from a component list that is parsed on first access and then
 * shared by every lookup through one Lazy wrapper. The constructors differ only in where the data
 * comes from: an embedded resource, a file path, any stream factory, or a list that is already
 * built. The first three do not open a stream until some member reads the list.
 */
using Landalia.MachineConfig.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Landalia.MachineConfig.Catalogs.Components
{
    public class ComponentsCatalog : IComponentsCatalog
    {
        private readonly Lazy<ComponentList> componentList;

        public ComponentsCatalog() : this(GetEmbeddedComponentsStream) { }

        public ComponentsCatalog(string filePath) : this(() => File.OpenRead(filePath)) { }

        public ComponentsCatalog(Func<Stream> openRead)
        {
            // The opener and parser run once. If Load throws, Lazy's default mode caches that
            // exception and rethrows it on every later access.
            componentList = new Lazy<ComponentList>(() => Load(openRead));
        }

        public ComponentsCatalog(ComponentList componentList)
        {
            this.componentList = new Lazy<ComponentList>(() => componentList);
        }


        /// <summary>
        /// A new information record is built on each read, and reading it forces the list to load.
        /// </summary>
        public ICatalogInformation CatalogInformation => new CatalogInformation(CatalogType.Components, componentList.Value.Version);


        public IEnumerable<SafetyDevice> GetAllSafetyDevices() => componentList.Value.SafetyDevices;

        public SafetyDevice GetSafetyDevice(int productCode, int vendorId, int occurrence, BusInstance busInstance)
        {
            // Returns the first device that matches all four keys, or null when none does.
            return componentList.Value.SafetyDevices.FirstOrDefault(
                s => s.ProductCode == productCode 
                        && s.VendorId == vendorId 
                        && s.Occurence == occurrence
                        && s.BusInstance == busInstance);
        }

        public static IComponentsCatalog EmbeddedCatalog => new ComponentsCatalog();

        private static Stream GetEmbeddedComponentsStream()
        {
            const string ResourceFileName = "Components.json";

            var assembly = typeof(ComponentsCatalog).Assembly;
            var stream = assembly.GetManifestResourceStream(typeof(ComponentsCatalog), ResourceFileName);

            if (stream == null)
            {
                throw new InvalidOperationException("Embedded components not found!");
            }

            return stream;
        }


        private static ComponentList Load(Func<Stream> openRead)
        {
            return ProtobufExtensions.ParseJsonOrProto(ComponentList.Parser, openRead);
        }
    }

}
