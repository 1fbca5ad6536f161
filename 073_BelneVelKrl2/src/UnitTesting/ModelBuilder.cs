/*
 * Fluent builder for a whole KRL model used in tests. Each With... call that adds content only
 * records a deferred action, and Done runs Create, which obtains a model from the factory and
 * replays those actions in the order they were registered. Content can come from plain KRL text,
 * from a zip archive embedded in an assembly, from nested module builders or from generated
 * machine data. The operates mode chosen with WithOperates or WithSlimOperates selects the system
 * modules provider, and system modules are loaded only after all recorded files have been parsed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Parsing;

namespace BelneVel.Krl2.UnitTesting
{
    [ExcludeFromCodeCoverage]
    public class ModelBuilder
    {
        /// <summary>
        /// Run in registration order by Create; nothing is parsed before Done.
        /// </summary>
        private readonly List<Action<KrlModel>> createActions;
        private readonly IKrlModelFactory modelFactory;
        private ErrorStrategy errorStrategy;
        /// <summary>
        /// Keeps the enum's default value until WithOperates or WithSlimOperates sets it.
        /// </summary>
        private OperatesMode operateMode;
        private string[] additionalDeclarations;
        private FluentMachineDat machineDat;

        #region Constructors

        public ModelBuilder(IKrlModelFactory modelFactory)
        {
            this.modelFactory = modelFactory;
            this.errorStrategy = new ThrowOnErrorStrategy();
            this.createActions = new List<Action<KrlModel>>();
        }
        #endregion

        #region Public Methods

        public IKrlModel Done()
        {
            return Create();
        }

        public ModelBuilder WithEmbeddedZip(Assembly assembly, string embeddedResourceName)
        {
            // Matches by case-insensitive suffix, so "Files.zip" also matches
            // "My.Tests.Files.zip"; the lookup and its errors happen now, not when Done runs.
            var resourceNames = assembly.GetManifestResourceNames().Where(r => r.EndsWith(embeddedResourceName, StringComparison.InvariantCultureIgnoreCase)).ToList();
            if (resourceNames.Count == 0)
            {
                throw new KeyNotFoundException(
                    $"No embedded resource with name '{embeddedResourceName}' found in assembly '{assembly}'.");
            }
            if (resourceNames.Count > 1)
            {
                throw new AmbiguousMatchException(
                    $"{resourceNames.Count} matches found for resource name '{embeddedResourceName}' in assembly '{assembly}' found.");
            }

            var resourceName = resourceNames[0];

            // Only the resolved resource name is captured here; the archive is opened when the
            // action runs.
            this.createActions.Add(m =>
            {
                ParseFromEmbeddedArchive(m, assembly, resourceName);
            });

            return this;
        }

        public ModelBuilder WithKrl(string fileName, string krl)
        {
            this.createActions.Add(m =>
            {
                ParseFromKrl(m, fileName, krl);
            });

            return this;
        }

        /// <summary>
        /// Returns the nested builder so the caller can add methods and declarations; its text is
        /// read only when the action runs, so additions made after this call still count.
        /// </summary>
        public ModuleBuilder<ModelBuilder> WithModule(string modulePath)
        {
            var builder =
                    new ModuleBuilder<ModelBuilder>(modelFactory, this)
                        .WithPath(modulePath);

            this.createActions.Add(m =>
                {
                    ParseFromModuleBuilder(m, builder);
                });

            return builder;
        }

        public ModuleBuilder<ModelBuilder> WithModule()
        {
            var builder =
                    new ModuleBuilder<ModelBuilder>(modelFactory, this);

            this.createActions.Add(m =>
            {
                ParseFromModuleBuilder(m, builder);
            });

            return builder;
        }

        public ModelBuilder WithErrorStrategy(ErrorStrategy strategy)
        {
            this.errorStrategy = strategy;
            return this;
        }

        public ModelBuilder WithOperates()
        {
            this.operateMode = OperatesMode.Normal;
            return this;
        }

        /// <summary>
        /// The parts are captured now, but the file text is produced when the action runs; a second
        /// call replaces the stored parts and registers a second action.
        /// </summary>
        public ModelBuilder WithMachineDat(FluentMachineDat.Parts parts)
        {
            this.machineDat = FluentMachineDat.WithParts(parts);
            this.createActions.Add(this.AddMachineDat);

            return this;
        }

        private void AddMachineDat(KrlModel krlModel)
        {
            if (this.machineDat == null)
                return;

            // Machine data is always parsed under this fixed path.
            krlModel.Parse(@"R1\MADA\$MACHINE.DAT", this.machineDat.Done());
            // Cleared after parsing, so a second registered action or a repeated Create returns
            // early and the file is parsed once, from the latest parts.
            this.machineDat = null;
        }

        public ModelBuilder WithSlimOperates(params string[] additionalDeclarations)
        {
            this.operateMode = OperatesMode.Slim;
            // A null argument becomes an empty array.
            this.additionalDeclarations = additionalDeclarations ?? new string[0];
            return this;
        }

        #endregion

        #region Methods

        private static void ParseFromKrl(KrlModel model, string fileName, string krl)
        {
            model.Parse(fileName, krl);
        }

        private static void ParseFromModuleBuilder(KrlModel krlModel, ModuleBuilder<ModelBuilder> moduleBuilder)
        {
            // The source file is parsed before the data file, and either one is skipped when it
            // produces no text; for example, a module with only a declaration list adds only its
            // DAT file.
            var srcKrl = moduleBuilder.GetSourceFileKrl();
            if (!string.IsNullOrEmpty(srcKrl))
                krlModel.Parse(moduleBuilder.GetSourceFilePath(), srcKrl);

            var datKrl = moduleBuilder.GetDatFileKrl();
            if(!string.IsNullOrEmpty(datKrl))
                krlModel.Parse(moduleBuilder.GetDatFilePath(), datKrl);
        }

        private static void ParseFromEmbeddedArchive(KrlModel krlModel, Assembly assembly, string resourceName)
        {
            // Prefixing with the assembly location and resource name gives entries from different
            // archives distinct paths, e.g. "<location>/Res.zip/Dir/A.src".
            var uniqueName = $"{assembly.Location}/{resourceName}";
            // A resource that yields no stream raises InvalidOperationException.
            using (var data = new ZipArchive(assembly.GetManifestResourceStream(resourceName) ?? throw new InvalidOperationException(), ZipArchiveMode.Read, false))
            {
                // Entries with an empty Name are directory entries in a ZipArchive and hold no
                // file content.
                foreach (var file in data.Entries.Where(e => ! string.IsNullOrEmpty(e.Name)))
                {
                    using (var stream = file.Open())
                        krlModel.Parse($"{uniqueName}/{file.FullName}", stream);
                }
            }
        }

        private KrlModel Create()
        {
            ISystemModulesProvider GetSystemModulesProvider()
            {
                switch (this.operateMode)
                {
                    case OperatesMode.None:
                        return null;
                    case OperatesMode.Normal:
                        return new DefaultSystemModulesProvider();
                    case OperatesMode.Slim:
                        return new UnitTestSystemModulesProvider(this.additionalDeclarations);
                    default:
                        // Reached only for a value outside the three handled modes.
                        throw new ArgumentOutOfRangeException();
                }
            }

            var provider = GetSystemModulesProvider();
            // The provider is passed on every call; whether a model already held by the factory
            // uses it depends on the factory.
            var model = this.modelFactory.GetOrCreateModel(this.errorStrategy, provider);
            
            foreach (var createAction in this.createActions)
            {
                createAction(model);
            }

            // Loaded after all recorded files, and only when an operates mode produced a provider.
            if(provider != null)
                model.LoadSystemModules();
                
            return model;
        }

        #endregion
    }
}
