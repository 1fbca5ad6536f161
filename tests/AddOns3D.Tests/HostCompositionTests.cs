using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Reflection;
using Caliburn.Micro;
using log4net.Appender;
using log4net.Config;
using LanviTix.ApplicationCore;
using LanviTix.MadaService;
using LanviTix.MadaService.SceneOnlineDiff;
using LanviTix.Programming.Simulation.Extensions;
using LanviTix.ProgrammingCore.Simulation;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Xunit;
using Members = System.Collections.Generic.Dictionary<string, System.Func<object[], object>>;

namespace AddOns3D.Tests
{
    /// <summary>
    /// The 3D host's part and no more: compose the add-on assemblies of the host's folder with MEF,
    /// hand the container to Caliburn's IoC and call each IPlugin's Initialize: a start that reaches
    /// WPF stops there under Mono, every other start must run through. The bootstrap of 215
    /// asks for the OLP add-on's licence while its export is read; the host's licensing refuses, so
    /// loading of the add-ons stays rejected.
    /// </summary>
    public class HostCompositionTests
    {
        [Fact]
        public void HostComposesAddOnsInitializesEachPluginAndTheOlpAddOnIsRefused()
        {
            var log = new MemoryAppender();
            BasicConfigurator.Configure(log);

            var catalog = new AggregateCatalog();
            var addOnFiles = Directory.GetFiles(PathUtility.BaseDirectory, "LanviTix.*.dll")
                .Concat(Directory.GetFiles(PathUtility.BaseDirectory, "UXAddOn.*.dll"));
            foreach (string file in addOnFiles)
            {
                catalog.Catalogs.Add(LoadableParts(Assembly.LoadFrom(file)));
            }

            using (var container = new CompositionContainer(catalog))
            {
                IoC.GetInstance = (type, key) => container
                    .GetExportedValues<object>(key ?? AttributedModelServices.GetContractName(type))
                    .First();

                var plugins = container.GetExportedValues<IPlugin>().ToList();
                foreach (IPlugin plugin in plugins)
                {
                    try
                    {
                        plugin.Initialize();
                    }
                    catch (TypeLoadException e) when (e.Message.Contains("'PresentationFramework,"))
                    {
                        // The plug-in's start builds its WPF panel (e.g. the fieldbus I/O mapping
                        // screen), which Mono cannot load; it is followed through its view models.
                    }
                    catch (FileNotFoundException e) when (e.FileName != null && e.FileName.StartsWith("Presentation", StringComparison.Ordinal))
                    {
                        // The same for a start that reaches WPF directly (011's programming add-on
                        // opens its dock panes and editors): Mono has no WPF assembly to load.
                    }
                }

                Assert.Contains(plugins, p => p is LanviTixApplication);
                Assert.Contains(log.GetEvents(), e => e.RenderedMessage.Contains("AddOn is disabled or not licensed"));
                Assert.DoesNotContain(log.GetEvents(), e => e.RenderedMessage.StartsWith("Register assembly 'LanviTix"));
            }
        }

        /// <summary>
        /// With the host's application in the container, the add-ons compose one Mada service (009) for the
        /// code generation, which 011's simulation extension imports, and for the online comparison of the
        /// scene with a controller. (Its start and the extension's run reach WPF and the installed
        /// projector.exe; see README.)
        /// </summary>
        [Fact]
        public void HostComposesOneMadaServiceForCodeGenerationAndOnlineComparison()
        {
            // The Mada service (009), the atoms resolver it imports (007) and the programming add-on (011).
            var catalog = new AggregateCatalog();
            foreach (string name in new[] { "LanviTix.MadaService.dll", "LanviTix.AtomsUtils.dll", "LanviTix.Programming.dll" })
            {
                catalog.Catalogs.Add(LoadableParts(Assembly.LoadFrom(Path.Combine(PathUtility.BaseDirectory, name))));
            }

            using (var container = new CompositionContainer(catalog))
            {
                container.ComposeExportedValue(HostFake<IApplication>.Create(new Members()));

                var madaService = Assert.IsType<MadaServiceManager>(container.GetExportedValue<IMadaServiceManager>());
                Assert.Same(madaService, container.GetExportedValue<ISceneOnlineDiffDetector>());
                Assert.Same(madaService, container.GetExportedValues<IPlugin>().OfType<MadaServiceManager>().Single());
                Assert.Single(container.GetExportedValues<ISimulationExtension>().OfType<GenerateCodeSimulationExtension>());
            }
        }

        /// <summary>
        /// The parts of an add-on assembly. Mono cannot load WPF types, so only the types whose
        /// part definition can be read here take part (the views are followed through their view
        /// models).
        /// </summary>
        internal static ComposablePartCatalog LoadableParts(Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }

            return new TypeCatalog(types.Where(IsReadablePart));
        }

        private static bool IsReadablePart(Type type)
        {
            try
            {
                var definition = AttributedModelServices.CreatePartDefinition(type, null);
                return definition.ExportDefinitions.Any() && definition.ImportDefinitions.All(i => i.ContractName != null);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
