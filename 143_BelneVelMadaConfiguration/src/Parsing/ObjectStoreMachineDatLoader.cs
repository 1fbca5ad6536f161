/*
 * Loads machine data files from an archive folder instead of from the file system, reusing the
 * loader logic of its base class. Load is the only way to build one: it sets the repository,
 * logger and context with an empty root path, then calls InitializeKnownMadaFiles and LoadFiles in
 * that order. File existence checks and file opening both go through the repository, and each
 * created file object is kept in MadaFiles.
 */
namespace BelneVel.MadaConfiguration.Parsing
{
    public class ObjectStoreMachineDatLoader : MadaLoaderBase
    {
        private ObjectStoreMachineDatLoader()
            : base(null, null, null)
        {
            // The base constructor receives nulls, so the file list is created here, and Load
            // fills in the other members through its object initializer.
            MadaFiles = new System.Collections.Generic.List<MadaFile>();
        }

        private Syritia.Archive.IArchiveFolder ExternalFilesRepository { get; set; }

        public static ObjectStoreMachineDatLoader Load(Syritia.Archive.IArchiveFolder externalFilesRepository, BelneVel.MadaConfiguration.Interfaces.IEnvironmentContext context, BelneVel.MadaConfiguration.Tracing.IMadaLogger logger)
        {
            var loader = new ObjectStoreMachineDatLoader
            {
                ExternalFilesRepository = externalFilesRepository,
                Logger = logger,
                Context = context,
                RootPath = string.Empty,
            };

            loader.InitializeKnownMadaFiles(false);

            loader.LoadFiles();

            return loader;
        }

        internal override MadaFile CreateMadaFileInstance(System.Type madaFileType, string path, string fileName = null)
        {
            using (var stream = this.ExternalFilesRepository.GetFile(path).OpenRead())
            {
                // Creates the requested type through its (path, stream, loader) constructor, the
                // shape that BlobFile and SupplyServoFile offer. The stream is disposed when the
                // using block ends, so the type must read everything it needs during construction.
                var c = System.Activator.CreateInstance(madaFileType, new object[] { path, stream, this }) as MadaFile;
                if (c != null)
                {
                    this.MadaFiles.Add(c);
                    this.Logger.Info("Created a {0} type for the file {1}", madaFileType, path);
                    this.Logger.Info(string.Empty);

                    return c;
                }
            }

            // Reached when the created object is not a MadaFile; the path is passed as the
            // exception's file name argument.
            throw new System.IO.FileLoadException("Could not load the file : ", path);
        }

        internal override bool FileExists(string path)
        {
            // Existence is checked in the repository, the same source CreateMadaFileInstance opens
            // files from.
            return this.ExternalFilesRepository.FileExists(path);
        }

        internal override void InitializeKnownMadaFiles(bool isExternalKinematic)
        {
            this.XmlSearchPaths = new System.Collections.Generic.List<string>();

            this.KrlSearchPaths = new System.Collections.Generic.List<string>
            {
                System.IO.Path.Combine(this.RootPath, @"KRC\R1\Mada")
            };

            this.IniSearchPaths = new System.Collections.Generic.List<string>();
            this.BinSearchPaths = new System.Collections.Generic.List<string>();

            // Only controller types whose name starts with "KRC" or "VKRC" are accepted, and for
            // them the single known file is $machine.dat, parsed as a KrlMadaFile. Only the KRL
            // search list gets a path, and the other search lists stay empty.
            if (this.Context.KrcType.StartsWith("KRC") || this.Context.KrcType.StartsWith("VKRC"))
            {
                this.KnownMadaFiles = new System.Collections.Generic.List<MadaLoaderBase.KnownMadaFile>
                {
                    new MadaLoaderBase.KnownMadaFile("$machine.dat", typeof (KrlMadaFile), true),
                };
            }
            else
            {
                throw new System.ArgumentException("Not supported KRCVersion : " + this.Context.KrcVersion);
            }
        }
    }
}
