/*
 * Pairs the two parts of a KRL module, a source part and a data part that share one path without
 * extension, and tracks changes to them. Both parts exist as objects from construction on, and
 * their Exists flag tells whether the file is really present. Exchanging a part replaces the
 * object, marks it present, increments Revision and raises Changed with the new part. RemovePart
 * builds on the exchange and then clears the flag.
 */
using System;
using System.IO;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// A KRL module: the source file and the data file that share one path without extension.
    /// </summary>
    public class Module : IKrlModule
    {
        private Src sourceFile;
        private Dat datFile;

        public Module(ModuleType moduleType)
        {
            ModuleType = moduleType;
            // Each part is built with this module passed in, so both parts exist before any file
            // is read.
            sourceFile = new Src(this);
            datFile = new Dat(this);
        }

        public event EventHandler<KrlModuleChangedEventArgs> Changed;

        /// <summary>
        /// The module path without extension.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// A null path gives an empty name; the path a/b/foo gives foo.
        /// </summary>
        public string Name => System.IO.Path.GetFileName(Path ?? string.Empty);

        public ModuleType ModuleType { get; internal set; }

        public KrlModel Model { get; set; }

        IKrlModel IKrlModule.Model => Model;

        public bool HasModel => Model != null;

        public IDatFile DatFile => datFile;

        public ISourceFile SourceFile => sourceFile;

        public IDeclarationList DeclarationList => datFile.DeclarationList;

        public string DatPath => Path + ".dat";

        /// <summary>
        /// Falls back to .src when the source part has no extension.
        /// </summary>
        public string SourcePath => Path + (sourceFile.Extension ?? ".src");

        public SystemModule SystemModule { get; internal set; }

        /// <summary>
        /// Starts at 0 and is incremented only by the two exchange methods, once per exchange.
        /// </summary>
        public int Revision { get; private set; }

        public bool HasDatFile() => datFile.Exists;

        public bool HasSourceFile() => sourceFile.Exists;

        public bool IsSystemModule() => ModuleType != ModuleType.Custom;

        public IKrlFile GetFile(string filePath)
        {
            if (filePath.IsDatFile())
                return datFile;
            // A path that is neither a data file nor a source file yields null.
            return filePath.IsSrcFile() ? sourceFile : null;
        }

        internal void ExchangeSourceFile(Src newSource)
        {
            sourceFile = newSource ?? throw new ArgumentNullException(nameof(newSource));
            // The new part is marked present whatever its flag was before.
            sourceFile.Exists = true;
            Revision++;
            Changed?.Invoke(this, new KrlModuleChangedEventArgs(sourceFile));
        }

        internal void ExchangeDatFile(Dat newDat)
        {
            datFile = newDat ?? throw new ArgumentNullException(nameof(newDat));
            datFile.Exists = true;
            Revision++;
            Changed?.Invoke(this, new KrlModuleChangedEventArgs(datFile));
        }

        /// <summary>
        /// Drops the part stored in the given file; the module keeps an empty part in its place.
        /// </summary>
        internal void RemovePart(string filePath)
        {
            // Any path not recognised as a data file replaces the source part.
            if (filePath.IsDatFile())
                ExchangeDatFile(new Dat(this));
            else
                ExchangeSourceFile(new Src(this));
            (filePath.IsDatFile() ? (KrlFile)datFile : sourceFile).Exists = false;
        }

        public override string ToString() => Name;
    }
}
