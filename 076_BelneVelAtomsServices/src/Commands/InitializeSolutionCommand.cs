using System;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms;
using System.Globalization;
using System.Reflection;

namespace BelneVel.AtomsServices.Commands
{
    using Path = System.IO.Path;

    /// <summary>
    /// Prepares a new solution: languages, optional first cell, title, identifier, platform version
    /// and a clean transaction history.
    /// </summary>
    public class InitializeSolutionCommand : CommandBase
    {
        /// <summary>
        /// Initializes a new instance of the InitializeSolutionCommand class.
        /// </summary>
        /// <param name="objectStore">A reference to the used object store.</param>
        public InitializeSolutionCommand(IObjectStore objectStore)
            : this(objectStore, true, true, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the InitializeSolutionCommand class.
        /// </summary>
        /// <param name="objectStore">A reference to the used object store.</param>
        /// <param name="createCell"><c>True</c> if an initial cell must be created. <c>False</c> otherwise.</param>
        /// <param name="createNewIdentifier"><c>True</c> to create and set a new unique solution identifier. <c>False</c> otherwise.</param>
        public InitializeSolutionCommand(IObjectStore objectStore, bool createCell, bool createNewIdentifier)
            : this(objectStore, createCell, createNewIdentifier, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the InitializeSolutionCommand class.
        /// </summary>
        /// <param name="objectStore">A reference to the used object store.</param>
        /// <param name="createCell"><c>True</c> if an initial cell must be created. <c>False</c> otherwise.</param>
        /// <param name="createNewIdentifier"><c>True</c> to create and set a new unique solution identifier. <c>False</c> otherwise.</param>
        /// <param name="saveSolution"><c>True</c> to set the root.IsDirty property to false and therefore save the solution.</param>
        public InitializeSolutionCommand(IObjectStore objectStore, bool createCell, bool createNewIdentifier, bool saveSolution)
            : base(objectStore)
        {
            this.CreateCell = createCell;
            this.CreateNewIdentifier = createNewIdentifier;
            this.SaveSolution = saveSolution;
        }                        

        /// <summary>
        /// Returns a string defining the name of the command.
        /// </summary>
        public override string CommandName
        {
            get { return "BelneVel.InitializeSolutionCommand"; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the command must create an initial cell.
        /// </summary>
        public bool CreateCell { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the command must create a new identifier when creating a new solution.
        /// </summary>
        public bool CreateNewIdentifier { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the command must save the solution.
        /// </summary>
        public bool SaveSolution { get; set; }

        /// <summary>
        /// Checks if the used solution obtains a language key for every configured UI language. If not, a culture key is added.
        /// </summary>
        /// <remarks>
        /// This is for maintaining backwards compatibility of the solutions.
        /// </remarks>
        /// <param name="objectStore">An object store.</param>
        public static void EnsureDacs(IObjectStore objectStore)
        {
            ISyritiaConfigurationService service = objectStore.GetService<ISyritiaConfigurationService>();
            UILanguageConfiguration[] uiLanguageConfiguration = service.ReadConfiguration("Syritia.UIFramework.UILanguages") as UILanguageConfiguration[];
            if (uiLanguageConfiguration == null)
            {
                return;
            }
            foreach (UILanguageConfiguration uiLanguageConfiguration2 in uiLanguageConfiguration)
            {
                try
                {
                    CultureInfo culture = new CultureInfo(uiLanguageConfiguration2.LanguageName);
                    if (!objectStore.Solution.Contains(culture))
                    {
                        objectStore.Solution.AddLanguage(culture);
                    }
                }
                catch
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Uses the object store to manipulate the solution to the correct structure, properties and metadata for an Atoms solution.
        /// </summary>
        protected override void DoExecute()
        {
            EnsureDacs(this.ObjectStore);
            // Languages are ensured for every solution type, but cells and metadata only for
            // designer solutions.
            if (this.ObjectStore.Solution.SolutionType != SolutionType.Designer)
            {
                return;
            }

            string text = Resources.InitialCellName;

            // create initial ICell object if the flag CreateCell is set
            if (this.CreateCell)
            {
                // The cell is created with the localized initial name; a failed cast means the
                // object store did not yield an ICell.
                ICell cell = this.ObjectStore.DomainObjectManager.AddNew(typeof(ICell), text) as ICell;
                if (cell == null)
                {
                    throw new InvalidOperationException("Cannot create initial cell.");
                }

                // set the default name on the cell and create its external files repository
                cell.SetDefaultName(text);
                // Called for its side effect of creating the cell's external files repository.
                ExternalFilesUtilities.GetExternalFilesRepository(this.ObjectStore, cell);
            }

            // set metadata properties for solution
            ISolutionInfo metadata = ((ISolutionInfoService)this.ObjectStore.Solution).GetMetadata();
            // The title follows the connection string, so a solution "Demo.osz" gets the title
            // "Demo".
            if (this.CreateCell ||this.CreateNewIdentifier)
            {
                if (this.CreateCell)
                {
                    // set title to the name of the solution file (filename without the '.osz' file extension).
                    metadata.Title = Path.GetFileNameWithoutExtension(this.ObjectStore.Solution.ConnectionString);
                }
                if (this.CreateNewIdentifier)
                {
                    // set the identifier to a new guid
                    metadata.Identifier = Guid.NewGuid().ToString();
                }
            }

            // Set the platform version to one of the version of, in order of preference
            // 1) the current executable in use
            // 2) the fallback (2.4.0.0) if 1 fails
            SolutionMetadataManager.SetExtendedInfoField(metadata, SolutionMetadataManager.PredefinedFields.PlatformVersion, GetPlatformVersionAttributeValue(), false);            

            // Metadata is saved before transactions are cleared, so the setup cannot be undone as
            // user actions.
            metadata.Save();

            // clear all transactions and, if requested, mark the solution as not dirty
            this.ObjectStore.CurrentTransactionDomain.ClearTransactions();
            if (this.SaveSolution)
            {
                this.ObjectStore.Solution.IsDirty = false;
            }
        }

        /// <summary>
        /// Gets the platform version of the running application.  If that cannot be determined then a default fallback 
        /// of 2.4.0.0 is returned.
        /// </summary>
        /// <returns>The platform version as a string.</returns>
        private static string GetPlatformVersionAttributeValue()
        {
            // Without an entry assembly, for example when loaded from unmanaged or test hosts, the
            // version cannot be read, so the fallback is used.
            if (Assembly.GetEntryAssembly() == null)
            {
                return "2.4.0.0";                
            }

            Version version;
            if (!Syritia.ObjectStore.AssemblyPlatformVersionAttribute.TryGetPlatformVersion(out version))
            {
                return "2.4.0.0";
            }
            
            return version.ToString();
        }
    }
}
