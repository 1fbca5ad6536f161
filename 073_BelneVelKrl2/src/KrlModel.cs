/*
 * Keeps the parsed modules of a program tree in a dictionary keyed by file path without its
 * extension, ignoring case, so a .src and a .dat file with the same stem share one Module. Every
 * Parse overload ends in the string overload. That overload finds or creates the module under the
 * lock, clears the type cache for the file, runs the lexer and parser, using the dat rule for data
 * files and src otherwise, and lets the tree walker fill the module. Parse, Remove and
 * RenameModule each increase Revision and raise Changed. The lock guards only the dictionary, and
 * parsing and events run outside it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Parsing;

namespace BelneVel.Krl2
{
    /// <summary>
    /// Holds the parsed modules of one program tree: each file parsed into it fills the source or
    /// data part of the module with the same path (without extension).
    /// </summary>
    public class KrlModel : IKrlModel, IDisposable
    {
        /// <summary>
        /// Keys come from GetModulePath and ignore case, so "R1\Foo.src" and "r1\foo.DAT" land on
        /// the same entry.
        /// </summary>
        private readonly Dictionary<string, Module> modules = new Dictionary<string, Module>(StringComparer.OrdinalIgnoreCase);
        private readonly object syncRoot = new object();

        public KrlModel()
            : this(new DefaultErrorStrategy())
        {
        }

        public KrlModel(ErrorStrategy errorStrategy)
            : this(errorStrategy, null, null, false)
        {
        }

        public KrlModel(ErrorStrategy errorStrategy, ISystemModulesProvider systemModulesProvider)
            : this(errorStrategy, systemModulesProvider, null, false)
        {
        }

        /// <summary>
        /// A null strategy throws. System modules loaded here raise Changed before any caller could
        /// subscribe, so those events reach no handler.
        /// </summary>
        public KrlModel(ErrorStrategy errorStrategy, ISystemModulesProvider systemModulesProvider, string rootPath, bool loadSystemModules)
        {
            ErrorStrategy = errorStrategy ?? throw new ArgumentNullException(nameof(errorStrategy));
            SystemModulesProvider = systemModulesProvider;
            RootPath = rootPath;
            TypeCache = new TypeCache();
            if (SystemModulesProvider != null)
                SystemModulesProvider.SystemModulesChanged += OnSystemModulesChanged;
            if (loadSystemModules)
                LoadSystemModules();
        }

        public event EventHandler<ModelChangedEventArgs> Changed;

        public IKrlModelManager KrlModelManager { get; set; }

        public string RootPath { get; }

        public ISystemModulesProvider SystemModulesProvider { get; }

        public TypeCache TypeCache { get; }

        IKrlTypeCache IKrlModel.TypeCache => TypeCache;

        public ErrorStrategy ErrorStrategy { get; }

        public int Revision { get; private set; }

        public static KrlModelBuilder ForKrlModelManager(IKrlModelManager krlModelManager)
        {
            return new KrlModelBuilder().WithKrlModelManager(krlModelManager);
        }

        public bool ContainsModule(string path)
        {
            lock (syncRoot)
                return modules.ContainsKey(GetModulePath(path));
        }

        public IKrlModule GetModule(string path) => GetModuleInternal(path);

        internal Module GetModuleInternal(string path)
        {
            lock (syncRoot)
                return modules.TryGetValue(GetModulePath(path), out var module) ? module : null;
        }

        /// <summary>
        /// Gets the modules of the model (the same as <see cref="GetModules"/>).
        /// </summary>
        public IKrlModule[] Modules => GetModules();

        public IKrlModule[] GetModules()
        {
            lock (syncRoot)
                return modules.Values.Cast<IKrlModule>().ToArray();
        }

        /// <summary>
        /// Finds a STRUC declared in the data list of any module of the model.
        /// </summary>
        public IKrlStrucDeclaration GetStruct(string name)
        {
            // GetModules takes a copy under the lock, and the search then runs outside it; the
            // first STRUC whose name matches ignoring case wins, in dictionary order.
            return GetModules()
                .Where(m => m.DeclarationList != null)
                .SelectMany(m => m.DeclarationList.OfType<IKrlStrucDeclaration>())
                .FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IKrlModule Parse(string filePath) => Parse(filePath, ErrorStrategy);

        public IKrlModule Parse(string filePath, ErrorStrategy errorStrategy)
        {
            // The file stream is closed when parsing ends; the StreamReader in the next overload
            // closes it as well.
            using (var stream = File.OpenRead(filePath))
                return Parse(filePath, stream, errorStrategy);
        }

        public IKrlModule Parse(string filePath, Stream stream) => Parse(filePath, stream, ErrorStrategy);

        public IKrlModule Parse(string filePath, Stream stream, ErrorStrategy errorStrategy)
        {
            // The encoding check reads the first bytes, so a seekable stream is rewound after it.
            var encoding = stream.CanSeek ? StreamEncoding.GetEncoding(stream) : System.Text.Encoding.UTF8;
            if (stream.CanSeek)
                stream.Position = 0;
            // With the true flag, a byte order mark overrides the chosen encoding; this is the
            // only detection a non-seekable stream gets.
            using (var reader = new StreamReader(stream, encoding, true))
                return Parse(filePath, reader, errorStrategy);
        }

        public IKrlModule Parse(string filePath, TextReader reader) => Parse(filePath, reader, ErrorStrategy);

        public IKrlModule Parse(string filePath, TextReader reader, ErrorStrategy errorStrategy)
        {
            // The whole reader is read into memory before parsing starts.
            return Parse(filePath, reader.ReadToEnd(), errorStrategy);
        }

        public IKrlModule Parse(string filePath, string text) => Parse(filePath, text, ErrorStrategy);

        public IKrlModule Parse(string filePath, string text, ErrorStrategy errorStrategy)
        {
            if (filePath == null)
                throw new ArgumentNullException(nameof(filePath));
            // A null strategy here falls back to the model's strategy instead of throwing.
            errorStrategy = errorStrategy ?? ErrorStrategy;
            var modulePath = GetModulePath(filePath);
            bool added;
            Module module;
            lock (syncRoot)
            {
                // Whether the module is new is decided under the lock, so two parts of one new
                // module create it only once.
                added = !modules.TryGetValue(modulePath, out module);
                if (added)
                {
                    // The module type is taken from the path of whichever part is parsed first.
                    module = new Module(GetModuleType(filePath)) { Path = modulePath, Model = this };
                    modules.Add(modulePath, module);
                }
            }

            TypeCache.Clear(filePath);
            // A null text is parsed as empty text.
            var lexer = new KrlLexer(new ANTLRStringStream(text ?? string.Empty), errorStrategy, filePath);
            var parser = new KrlParser(new TokenRewriteStream(lexer), errorStrategy, filePath) { Model = this };
            // IsDatFile picks the dat grammar rule; every other path is parsed as source.
            var tree = (CommonTree)(filePath.IsDatFile() ? parser.dat().Tree : parser.src().Tree);
            // Without a tree the module keeps its contents, yet Revision still increases and
            // Changed still fires below.
            if (tree != null)
            {
                var walker = new KrlParserTreeWalker(errorStrategy, module) { Model = this };
                walker.FillModuleFromTree(tree, module, filePath);
            }

            Revision++;
            // Only the first part of a module reports ModuleAdded; parsing it again, or parsing
            // its other part, reports ModuleChanged.
            OnChanged(added ? ModelChangedType.ModuleAdded : ModelChangedType.ModuleChanged, module, filePath);
            return module;
        }

        /// <summary>
        /// Parses every module the system modules provider offers into the model.
        /// </summary>
        public void LoadSystemModules()
        {
            if (SystemModulesProvider == null)
                return;
            foreach (var systemModule in SystemModulesProvider.GetSystemModules())
            {
                using (var stream = systemModule.OpenRead())
                {
                    // ModuleName serves as the file path, so its extension chooses dat or src
                    // parsing and its stem gives the module key.
                    var module = (Module)Parse(systemModule.ModuleName, stream);
                    // Set after Parse returns, so handlers of that Changed event do not yet see
                    // SystemModule.
                    module.SystemModule = systemModule;
                }
            }
        }

        /// <summary>
        /// Removes the part stored in the given file; the module goes when no part is left.
        /// </summary>
        public void Remove(string path)
        {
            Module module;
            bool moduleRemoved;
            lock (syncRoot)
            {
                var modulePath = GetModulePath(path);
                // An unknown path returns without changing Revision or raising an event.
                if (!modules.TryGetValue(modulePath, out module))
                    return;
                module.RemovePart(path);
                // The module stays while either part remains: removing Foo.dat while Foo.src is
                // loaded reports ModulePartRemoved.
                moduleRemoved = !module.HasDatFile() && !module.HasSourceFile();
                if (moduleRemoved)
                    modules.Remove(modulePath);
            }

            TypeCache.Clear(path);
            Revision++;
            OnChanged(moduleRemoved ? ModelChangedType.ModuleRemoved : ModelChangedType.ModulePartRemoved, module, path);
        }

        public void RenameModule(string oldPath, string newPath)
        {
            Module module;
            lock (syncRoot)
            {
                var oldModulePath = GetModulePath(oldPath);
                if (!modules.TryGetValue(oldModulePath, out module))
                    return;
                modules.Remove(oldModulePath);
                module.Path = GetModulePath(newPath);
                // The indexer overwrites any module already stored under the new path.
                modules[module.Path] = module;
            }

            Revision++;
            OnChanged(ModelChangedType.ModuleRenamed, module, newPath);
        }

        public void Dispose()
        {
            // Unsubscribing stops later provider changes from parsing into the cleared model.
            if (SystemModulesProvider != null)
                SystemModulesProvider.SystemModulesChanged -= OnSystemModulesChanged;
            lock (syncRoot)
                modules.Clear();
        }

        private void OnSystemModulesChanged(object sender, EventArgs e)
        {
            // Parses every offered module again; existing entries are reparsed or new ones added,
            // and none are removed here.
            LoadSystemModules();
        }

        private void OnChanged(ModelChangedType type, IKrlModule module, string filePath)
        {
            Changed?.Invoke(this, new ModelChangedEventArgs(type, module, filePath));
        }

        private static ModuleType GetModuleType(string filePath)
        {
            // Operate is tested first, so a path that both tests accept becomes Operate.
            if (SystemModule.IsOperate(filePath))
                return ModuleType.Operate;
            return SystemModule.IsSystemModule(filePath) ? ModuleType.System : ModuleType.Custom;
        }

        private static string GetModulePath(string filePath)
        {
            // Only the last extension is stripped, so "a.b.src" gives "a.b", and a path with no
            // extension is used as it is.
            var extension = Path.GetExtension(filePath);
            return string.IsNullOrEmpty(extension) ? filePath : filePath.Substring(0, filePath.Length - extension.Length);
        }
    }
}
