/*
 * Builds one parsed KRL model from every file the file system reports. It keeps a map from full
 * path to the file, its SHA-1 and its parsed file. LoadAsync lists the files on a worker thread,
 * loads the system modules and then parses each file. RefreshAsync reuses the same model: it
 * reparses only files that are new or whose hash changed, and drops entries whose files have
 * disappeared. Only the listing runs off the calling thread; hashing and parsing run on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BelneVel.KrlController.Core.IO;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Parsing;

namespace BelneVel.KrlController.Model
{
    internal class KrlFileBasedModel
    {
        private readonly Dictionary<string, KrlFileModuleMap> modules;

        private KrlFileBasedModel(IKrlFileSystem fileSystem, KrlModel model, Dictionary<string, KrlFileModuleMap> modules)
        {
            this.modules = modules;
            FileSystem = fileSystem;
            Model = model;
        }

        public IKrlFileSystem FileSystem { get; }

        public KrlModel Model { get; }

        public IReadOnlyDictionary<string, KrlFileModuleMap> Modules => modules;

        public static async Task<KrlFileBasedModel> LoadAsync(IKrlFileSystem fileSystem)
        {
            List<IKrlFileInfo> files = await Task.Run(() => fileSystem.GetAllFiles().ToList());
            KrlModel model = new KrlModel(new DefaultErrorStrategy(), new SystemModulesProvider());

            var modules = new Dictionary<string, KrlFileModuleMap>(StringComparer.InvariantCultureIgnoreCase);

            model.LoadSystemModules();
            foreach (IKrlFileInfo file in files)
            {
                string sha1 = file.GetSha1();

                using (Stream stream = file.OpenRead())
                {
                    var module = model.Parse(file.FullPath, stream);

                    // The extension check ignores case, so "Main.DAT" takes the module's DatFile,
                    // and any other extension takes its SourceFile.
                    IKrlFile modelFile = ".dat".Equals(Path.GetExtension(file.FullPath), System.StringComparison.InvariantCultureIgnoreCase)
                        ? module.DatFile
                        : module.SourceFile;

                    // The map ignores case, so if two listed paths differ only in case, Add
                    // throws.
                    modules.Add(file.FullPath, new KrlFileModuleMap(file, sha1, modelFile));
                }
            }

            return new KrlFileBasedModel(fileSystem, model, modules);
        }

        public async Task RefreshAsync(IKrlFileSystem fileSystem)
        {
            List<IKrlFileInfo> files = await Task.Run(() => fileSystem.GetAllFiles().ToList());

            foreach (IKrlFileInfo file in files)
            {
                string sha1 = file.GetSha1();
                // A missing entry or a changed hash triggers a reparse, and the indexer then
                // replaces any old entry in place.
                if (!modules.TryGetValue(file.FullPath, out KrlFileModuleMap module) || module.FileSha1 != sha1)
                {
                    // no KRL file loaded at all or KRL file changed
                    using (Stream stream = file.OpenRead())
                    {
                        var m = Model.Parse(file.FullPath, stream);

                        IKrlFile modelFile = ".dat".Equals(Path.GetExtension(file.FullPath), System.StringComparison.InvariantCultureIgnoreCase)
                            ? m.DatFile
                            : m.SourceFile;

                        modules[file.FullPath] = new KrlFileModuleMap(file, sha1, modelFile);
                    }
                }
            }

            // remove loaded modules whose files do not exist anymore
            var existingFiles = new HashSet<string>(files.Select(f => f.FullPath));
            // ToArray takes a copy first because the loop removes entries from the dictionary it
            // reads from.
            foreach (KrlFileModuleMap removedModule in modules.Values.Where(m => !existingFiles.Contains(m.File.FullPath)).ToArray())
            {
                // The module leaves the parsed model as well as the map, so the two stay in step.
                Model.Remove(removedModule.File.FullPath);
                modules.Remove(removedModule.File.FullPath);
            }
        }
    }
}
