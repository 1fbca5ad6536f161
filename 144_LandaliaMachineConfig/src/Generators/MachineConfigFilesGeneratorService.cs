/*
 * Assembles controller configuration output into an in-memory directory tree of `DirectoryData`
 * and `FileData`, built from a generation context that wraps a `Controller`. `GenerateAll` first
 * runs each single-file generator whose `IsGenerationRequired` check passes. It places each result
 * under the directory derived from the generator's `KrcPath`. It then merges the directory trees
 * produced by the multi-file generators into the same root. The per-type `Is...Required` and
 * `Generate...` methods create a fresh generator on every call. The single-file ones share
 * `ConvertToFileData` to turn a generated file into named binary content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Google.Protobuf;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Catalogs.Components;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Provides methods for the generation of all machine configuration files from machine configuration model data.
    /// </summary>
    public class MachineConfigFilesGeneratorService : IMachineConfigFilesGeneratorService
    {
        /// <summary>
        /// Catalog kept for creating `SafetyBusTopologyGenerator` instances in the per-type
        /// methods, so they resolve devices through the same catalog as `GenerateAll`.
        /// </summary>
        private readonly IComponentsCatalog components;

        /// <summary>
        /// Generators that each yield one file, run in list order by `GenerateAll`; built once in
        /// the constructor and reused for every call.
        /// </summary>
        private readonly List<IMachineConfigFileGenerator> generators;

        /// <summary>
        /// Generators that return a whole `DirectoryData` tree, merged into the root after all
        /// single-file generators have run.
        /// </summary>
        private readonly List<IMachineConfigFilesGenerator> multipleFilesGenerators;

        /// <summary>
        /// Creates a new instance of the <see cref="MachineConfigFilesGeneratorService"/> class.
        /// </summary>
        /// <param name="components">The catalog providing access to the safety components.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="components"/> is <see langword="null"/>.</exception>
        public MachineConfigFilesGeneratorService(IComponentsCatalog components)
        {
            this.components = components ?? throw new ArgumentNullException(nameof(components));
            // Only these six single-file generators take part in `GenerateAll`; the motion modes,
            // joint position control and MICMada generators are reached only through their own
            // methods below.
            this.generators = new List<IMachineConfigFileGenerator>
            {
                new ChainDataGenerator(),
                new AxisDataGenerator(),
                new SafetyBusTopologyGenerator(components),
                new EkoDataGenerator(),
                new StiffTabGenerator(),
                new DampTabGenerator()
            };

            // `SafeMadaGenerator` is not in this list, so SAFE MADA output comes only from
            // `GenerateSafeMada`.
            this.multipleFilesGenerators = new List<IMachineConfigFilesGenerator>
            {
                new ModelGenerator(),
                new SafetyKinematicsGenerator(),
            };
        }

        /// <inheritdoc/>
        public DirectoryData GenerateAll(Controller controller) => this.GenerateAll(ControllerGenerationContext.Create(controller));

        /// <inheritdoc/>
        public DirectoryData GenerateAll(IControllerGenerationContext generationContext)
        {
            // Each call starts from an empty root, so results of earlier calls are never mixed in.
            var rootDir = new DirectoryData();
            foreach (var generator in generators)
            {
                // A generator whose check fails contributes nothing, not even its parent
                // directory, because the directory is only created after this test.
                if (generator.IsGenerationRequired(generationContext))
                {
                    var files = generator.Generate(generationContext);
                    // The path is asked for after generation and serves twice: its leading parts
                    // choose the parent directory, and its last part names the file.
                    var krcPath = generator.GetKrcPath(generationContext);
                    // Reuses the directory if an earlier generator already created it, so
                    // generators sharing a folder end up side by side.
                    var parentDir = EnsureDirectory(rootDir, krcPath);
                    using (var stream = new MemoryStream())
                    {
                        files.WriteTo(stream);
                        // `ConvertToFileData` serializes the generated file itself and names the
                        // entry from the same path, so the name and the parent directory stay
                        // consistent.
                        parentDir.Files.Add(ConvertToFileData(files, krcPath));
                    }
                }
            }

            // Runs after the single-file loop, so the trees from these generators are combined
            // into a root that already holds the single files.
            foreach (var filesGenerator in this.multipleFilesGenerators)
            {
                if (filesGenerator.IsGenerationRequired(generationContext))
                {
                    DirectoryData result = filesGenerator.Generate(generationContext);
                    // `combineFiles: false` is passed to `Combine` while merging the generator's
                    // tree into the root.
                    rootDir.Combine(result, combineFiles: false);
                }
            }

            return rootDir;
        }

        /// <inheritdoc/>
        public bool IsChainDataGenerationRequired(IControllerGenerationContext generationContext) => new ChainDataGenerator().IsGenerationRequired(generationContext);

        /// <inheritdoc/>
        public FileData GenerateChainData(IControllerGenerationContext generationContext)
        {
            // A new generator per call means this method holds no state between calls and needs
            // nothing from the constructor.
            var generator = new ChainDataGenerator();
            return ConvertToFileData(generator.Generate(generationContext), generator.GetKrcPath(generationContext));
        }

        /// <inheritdoc/>
        public bool IsAxisDataGenerationRequired(IControllerGenerationContext generationContext) => new AxisDataGenerator().IsGenerationRequired(generationContext);

        /// <inheritdoc/>
        public FileData GenerateAxisData(IControllerGenerationContext generationContext)
        {
            var generator = new AxisDataGenerator();
            return ConvertToFileData(generator.Generate(generationContext), generator.GetKrcPath(generationContext));
        }

        /// <inheritdoc/>
        public bool IsModelGenerationRequired(IControllerGenerationContext generationContext) => new ModelGenerator().IsGenerationRequired(generationContext);

        /// <inheritdoc/>
        public DirectoryData GenerateModel(IControllerGenerationContext generationContext) => new ModelGenerator().Generate(generationContext);

        /// <inheritdoc/>
        public bool IsSafetyKinematicsGenerationRequired(IControllerGenerationContext generationContext) => new SafetyKinematicsGenerator().IsGenerationRequired(generationContext);

        /// <inheritdoc/>
        public DirectoryData GenerateSafetyKinematics(IControllerGenerationContext generationContext) => new SafetyKinematicsGenerator().Generate(generationContext);

        /// <inheritdoc/>
        public bool IsSafetyBusTopologyGenerationRequired(IControllerGenerationContext generationContext) => new SafetyBusTopologyGenerator(this.components).IsGenerationRequired(generationContext);

        /// <inheritdoc/>
        public FileData GenerateSafetyBusTopology(IControllerGenerationContext generationContext)
        {
            // Unlike the other single-file generators, this one needs the device catalog, so the
            // instance field is passed in here.
            var generator = new SafetyBusTopologyGenerator(this.components);
            return ConvertToFileData(generator.Generate(generationContext), generator.GetKrcPath(generationContext));
        }

        /// <inheritdoc/>
        public bool IsEkoDataGenerationRequired(IControllerGenerationContext generationContext) => new EkoDataGenerator().IsGenerationRequired(generationContext);

        /// <inheritdoc/>
        public FileData GenerateEkoData(IControllerGenerationContext generationContext)
        {
            var generator = new EkoDataGenerator();
            return ConvertToFileData(generator.Generate(generationContext), generator.GetKrcPath(generationContext));
        }

        /// <inheritdoc/>
        public bool IsMotionModesGenerationRequired(IControllerGenerationContext generationContext) => new MotionModesGenerator().IsGenerationRequired(generationContext);

        /// <inheritdoc/>
        public FileData GenerateMotionModes(IControllerGenerationContext generationContext)
        {
            var generator = new MotionModesGenerator();
            return ConvertToFileData(generator.Generate(generationContext), generator.GetKrcPath(generationContext));
        }

        /// <inheritdoc/>
        public bool IsJntPositionCtrlRequired(IControllerGenerationContext generationContext) => new JntPositionCtrlGenerator().IsGenerationRequired(generationContext);

        /// <inheritdoc/>
        public FileData GenerateJntPositionCtrl(IControllerGenerationContext generationContext)
        {
            var generator = new JntPositionCtrlGenerator();
            return ConvertToFileData(generator.Generate(generationContext), generator.GetKrcPath(generationContext));
        }

        /// <inheritdoc/>
        public bool IsStiffTabRequired(IControllerGenerationContext generationContext) => new StiffTabGenerator().IsGenerationRequired(generationContext);

        /// <inheritdoc/>
        public FileData GenerateStiffTab(IControllerGenerationContext generationContext)
        {
            var generator = new StiffTabGenerator();
            return ConvertToFileData(generator.Generate(generationContext), generator.GetKrcPath(generationContext));
        }

        /// <inheritdoc/>
        public bool IsDampTabRequired(IControllerGenerationContext generationContext) => new DampTabGenerator().IsGenerationRequired(generationContext);

        /// <inheritdoc/>
        public FileData GenerateDampTab(IControllerGenerationContext generationContext)
        {
            var generator = new DampTabGenerator();
            return ConvertToFileData(generator.Generate(generationContext), generator.GetKrcPath(generationContext));
        }

        /// <inheritdoc/>
        public bool IsMicMadaRequired(IControllerGenerationContext generationContext) => new MicMadaGenerator().IsGenerationRequired(generationContext);

        /// <inheritdoc/>
        public FileData GenerateMicMada(IControllerGenerationContext generationContext)
        {
            var generator = new MicMadaGenerator();
            return ConvertToFileData(generator.Generate(generationContext), generator.GetKrcPath(generationContext));
        }

        /// <inheritdoc/>
        public bool IsSafeMadaRequired(IControllerGenerationContext generationContext) => new SafeMadaGenerator().IsGenerationRequired(generationContext);

        /// <inheritdoc/>
        public DirectoryData GenerateSafeMada(IControllerGenerationContext generationContext) => new SafeMadaGenerator().Generate(generationContext);

        /// <summary>
        /// Turns one generated file into a `FileData` by writing it to memory. The name comes only
        /// from the path, and the content only from the file.
        /// </summary>
        private static FileData ConvertToFileData(IMachineConfigFile file, KrcPath krcPath)
        {
            FileData fileData = new FileData();
            // `Path.GetFileName` keeps the text after the last '/' or platform separator. For a
            // partial path ending in ".../Mada/MotionModes.xml", the name is "MotionModes.xml".
            fileData.Name = Path.GetFileName(krcPath.PartialPath);
            using (MemoryStream stream = new MemoryStream())
            {
                file.WriteTo(stream);
                // After `WriteTo` the stream position is at the end, and `ByteString.FromStream`
                // reads from the current position. Without rewinding, the content would be empty.
                stream.Seek(0, SeekOrigin.Begin);
                fileData.Content = ByteString.FromStream(stream);
                // Computed only after `Content` is set, so the id reflects the final bytes.
                fileData.CalculateId();
            }

            return fileData;
        }

        /// <summary>
        /// Returns the directory that should hold the file at `krcPath`, creating missing levels
        /// under `rootDir`.
        /// </summary>
        private static DirectoryData EnsureDirectory(DirectoryData rootDir, KrcPath krcPath)
        {
            var pathParts = krcPath.ToUserConfigArray();
            // The last array element is the file name, so it is dropped. A path split into
            // ["Mada", "X.xml"] creates or finds only "Mada".
            return rootDir.CreateDirectory(pathParts.Take(pathParts.Length - 1).ToArray());
        }
    }
}
