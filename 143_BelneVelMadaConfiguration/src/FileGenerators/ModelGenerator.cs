/*
 * Copies a generated model directory tree into the MADA file model, keeping each file's path
 * relative to the root. GenerateMadaFiles checks with the generator service, gets the root
 * DirectoryData and passes it to AddFiles with an empty path. AddFiles walks the tree depth-first,
 * adding a directory's own files before recursing into each subdirectory with that subdirectory's
 * name appended. Each file becomes a BlobFile whose manifest has Action "None" and no element
 * type, unlike the single-file generators.
 */
namespace BelneVel.MadaConfiguration.FileGenerators
{
    using System.IO;

    using Landalia.MachineConfig.Generators;
    using Landalia.MachineConfig.Model;

    using BelneVel.Atoms.Device;
    using BelneVel.MadaConfiguration.Parsing;

    public class ModelGenerator : MadaFileGenerator
    {
        private readonly IControllerGenerationContext generationContext;

        private readonly IMachineConfigFilesGeneratorService generatorService;

        private readonly IMadaFileModel madaFileModel;

        public ModelGenerator(
            IControllerGenerationContext generationContext,
            IMachineConfigFilesGeneratorService generatorService,
            IMadaFileModel madaFileModel)
        {
            this.generationContext = generationContext;
            this.generatorService = generatorService;
            this.madaFileModel = madaFileModel;
        }

        public virtual void GenerateMadaFiles()
        {
            if (!this.generatorService.IsModelGenerationRequired(this.generationContext))
            {
                return;
            }

            // The returned root directory is the base against which all manifest paths are
            // relative.
            var dir = this.generatorService.GenerateModel(this.generationContext);

            // An empty parent path makes each root-level file's ActionParameter just its file
            // name.
            this.AddFiles(dir, string.Empty);
        }

        private void AddFiles(DirectoryData dir, string parentPath)
        {
            // Example: a file "a.xml" inside subdirectory "sub" arrives with parentPath "sub", and
            // Path.Combine gives "sub\a.xml" on Windows.
            foreach (var file in dir.Files)
            {
                var madaFile = new BlobFile(file.Content.OpenRead())
                                   {
                                       Manifest =
                                           new ExternalFileManifest
                                               {
                                                   Action =
                                                       "None",
                                                   ActionParameter =
                                                       Path.Combine(
                                                           parentPath,
                                                           file.Name),
                                                   AdditionType =
                                                       ExternalFileAdditionType
                                                       .FromBlob
                                               }
                                   };
                this.madaFileModel.AddFile(madaFile);
            }

            // Recursion runs once per subdirectory, so the call depth equals the tree depth; an
            // empty directory adds nothing.
            foreach (var directory in dir.Directories)
            {
                this.AddFiles(directory, Path.Combine(parentPath, directory.Name));
            }
        }
    }
}
