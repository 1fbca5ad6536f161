/*
 * Serves as the abstract base for atomizers that import a mada through ImportMada, holding the
 * collaborators a derived atomizer needs and a set of ready-made access-right presets. The
 * constructor stores the environment context, atomizer factory, file loader and parameters
 * factory. The environment context lands in a static property, so it is shared by every atomizer
 * and replaced whenever another one is built. AccessRightsManager must be assigned from outside
 * before it is read, while the logger falls back to the shared MadaLogger instance on first use.
 * The static preset properties each build a fresh list of AccessRightEntry values per tool, and
 * ConditionedAccessList lets a derived class keep or drop such a preset depending on a flag such
 * as IsRobot or IsLandalia.
 */
using System;
using System.Collections.Generic;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Tracing;

namespace BelneVel.MadaConfiguration.Atomizers
{
    /// <summary>
    /// IsRobot and IsLandalia start as false, so until a derived class sets them
    /// IsExternalKinematic is true and both Landalia combinations are false.
    /// </summary>
    public abstract class MadaAtomizer : IMadaAtomizer
    {
        #region Fields

        /// <summary>
        /// The <see cref="IAccessRightsManager"/>.
        /// </summary>
        private IAccessRightsManager accessRightsManager;

        /// <summary>
        /// Backing store for Logger; it stays null until the getter first runs or a value is
        /// assigned.
        /// </summary>
        private IMadaLogger logger;
        #endregion
        #region Constructors
        /// <summary>
        /// Each concrete atomizer supplies the import for the given ContextInfo; the base class
        /// itself never calls it, and anything the import reads, such as AccessRightsManager, has
        /// to be set before the call.
        /// </summary>
        public abstract void ImportMada(ContextInfo contextInfo);
        /// <summary>
        /// Initializes a new instance of the <see cref="MadaAtomizer"/> class.
        /// </summary>
        /// <param name="environmentContext"> Contains all references to the madas context.</param>
        /// <param name="atomizerFactory">Responsible for finding all atomizers to parse the mada file.</param>
        /// <param name="madaFileLoader">The file loader which is used to load the mada file.</param>
        protected MadaAtomizer(IEnvironmentContext environmentContext, IMadaAtomizerFactory atomizerFactory,
            IMadaFileLoader madaFileLoader, IParametersFactory parametersFactory)
        {
            // Static assignment: the value is shared by all instances, and the most recently
            // constructed atomizer decides what every atomizer sees.
            EnvironmentContext = environmentContext;
            // None of the arguments is validated, so a null is stored as given.
            AtomizerFactory = atomizerFactory;
            MadaFileLoader = madaFileLoader;
            // ParametersFactory keeps a protected setter, so a derived class may replace it later,
            // while AtomizerFactory and MadaFileLoader are fixed once the constructor has run.
            ParametersFactory = parametersFactory;
        }
        #endregion

        #region Properties
        
        /// <summary>
        /// No constructor assigns this, so whoever creates the atomizer has to set it before
        /// anything reads it, otherwise the getter throws.
        /// </summary>
        public IAccessRightsManager AccessRightsManager
        {
            get
            {
                // Assigning null later puts the property back into the throwing state.
                if (accessRightsManager == null)
                {
                    throw new InvalidOperationException("The AccessRightsManager property was not set. (Normally the factory has to set it !)");
                }

                return accessRightsManager;
            }
            set
            {
                accessRightsManager = value;
            }
        }
        /// <summary>
        /// Gets the <see cref="IMadaAtomizerFactory"/>.
        /// </summary>
        public IMadaAtomizerFactory AtomizerFactory { get; private set; }

        /// <summary>
        /// Gets or sets the <see cref="IObjectStoreConnector"/>.
        /// </summary>
        public IObjectStoreConnector ObjectStoreConnector { get; set; }

        /// <summary>
        /// Every preset getter builds a new list on each read, so a caller may add to or change the
        /// returned list without affecting later reads or other atomizers. Here each of the three
        /// tools gets Read | Write as the first flag set and None as the second.
        /// </summary>
        protected static List<AccessRightEntry> AllToolsDeleteAllGrantAccessExceptRestorable
        {
            get
            {
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.Read | AccessRights.Write, AccessRights.None),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Read | AccessRights.Write, AccessRights.None),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.Read | AccessRights.Write, AccessRights.None)
                };
            }
        }
        // ReSharper disable once InconsistentNaming
        protected static List<AccessRightEntry> AllToolsDenyAllAccess
        {
            get
            {
                // Each tool gets the complement of None as the first set and the complement of
                // GrantAccess, every bit except GrantAccess's, as the second.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, ~AccessRights.None, ~AccessRights.GrantAccess),
                    new AccessRightEntry(KnownTools.WorkVisual, ~AccessRights.None, ~AccessRights.GrantAccess),
                    new AccessRightEntry(KnownTools.CatalogEditor, ~AccessRights.None, ~AccessRights.GrantAccess)
                };
            }
        }
        // ReSharper disable once InconsistentNaming
        protected static List<AccessRightEntry> AllToolsDenyAllAccessExceptRestorable
        {
            get
            {
                // Same Read | Write first set as AllToolsDeleteAllGrantAccessExceptRestorable, but
                // with both remote restore point flags as the second set instead of None.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.Read | AccessRights.Write, AccessRights.RestoreFomRemoteRestorePoint | AccessRights.RestoreToRemoteRestorePoint),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Read | AccessRights.Write, AccessRights.RestoreFomRemoteRestorePoint | AccessRights.RestoreToRemoteRestorePoint),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.Read | AccessRights.Write, AccessRights.RestoreFomRemoteRestorePoint | AccessRights.RestoreToRemoteRestorePoint)
                };
            }
        }

        protected static List<AccessRightEntry> AllToolsWriteAccess
        {
            get
            {
                // Reverse of the Delete preset: None first and Read | Write second, for all three
                // tools in the usual SmartHMI, WorkVisual, CatalogEditor order.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.None, AccessRights.Read | AccessRights.Write),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.None, AccessRights.Read | AccessRights.Write),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.None, AccessRights.Read | AccessRights.Write)
                };
            }
        }

        protected static List<AccessRightEntry> AllToolsWriteAccessSmartHmiAndWoVRestorable
        {
            get
            {
                // Only SmartHMI and WorkVisual get Restorable in the second set; CatalogEditor
                // gets plain Read | Write, the same entry it has in AllToolsWriteAccess.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.None, AccessRights.Read | AccessRights.Write | AccessRights.Restorable),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.None, AccessRights.Read | AccessRights.Write | AccessRights.Restorable),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.None, AccessRights.Read | AccessRights.Write)
                };
            }
        }

        protected static List<AccessRightEntry> CatalogEditorDenyAll
        {
            get
            {
                // Single-tool entry; unlike AllToolsDenyAllAccess, the second set is the two
                // remote restore point flags rather than the complement of GrantAccess.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.CatalogEditor, ~AccessRights.None, AccessRights.RestoreFomRemoteRestorePoint | AccessRights.RestoreToRemoteRestorePoint),
                };
            }
        }
        protected static List<AccessRightEntry> CatalogEditorResetAllGrantAccessExceptRestorable
        {
            get
            {
                // Same entry as the CatalogEditor line of
                // AllToolsDeleteAllGrantAccessExceptRestorable, standing alone.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.Read | AccessRights.Write, AccessRights.None),
                };
            }
        }

        protected static List<AccessRightEntry> CatalogEditorWriteAccess
        {
            get
            {
                // None first and Read | Write second, the write pattern used by the other write
                // presets, for CatalogEditor only.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.None, AccessRights.Read | AccessRights.Write),
                };
            }
        }

        /// <summary>
        /// Null until the first atomizer is constructed, so static code reading it before then gets
        /// null.
        /// </summary>
        protected static IEnvironmentContext EnvironmentContext { get; private set; }

        protected static List<AccessRightEntry> SmartHmiAndWovReadAccess
        {
            get
            {
                // Read presets put Write in the first set and Read in the second; only SmartHMI
                // and WorkVisual are listed, so CatalogEditor gets no entry at all.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.Write, AccessRights.Read),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Write, AccessRights.Read)
                };
            }
        }

        protected static List<AccessRightEntry> SmartHmiAndWovRestorableCatalogEditorNoneAccess
        {
            get
            {
                // CatalogEditor's entry matches the ResetAll presets (Read | Write, None), while
                // SmartHMI and WorkVisual get Restorable as the second set.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.Read | AccessRights.Write, AccessRights.Restorable),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Read | AccessRights.Write, AccessRights.Restorable),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.Read | AccessRights.Write, AccessRights.None),
                };
            }
        }

        protected static List<AccessRightEntry> SmartHmiAndWovRestorableCatalogEditorWriteAccess
        {
            get
            {
                // Differs from SmartHmiAndWovRestorableCatalogEditorNoneAccess only in the
                // CatalogEditor entry, which uses the write pattern None, Read | Write.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.Read | AccessRights.Write, AccessRights.Restorable),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Read | AccessRights.Write, AccessRights.Restorable),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.None, AccessRights.Read | AccessRights.Write),
                };
            }
        }

        protected static List<AccessRightEntry> SmartHmiAndWovWriteAccess
        {
            get
            {
                // Write pattern for SmartHMI and WorkVisual; CatalogEditor is absent, not set to
                // None.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.None, AccessRights.Read | AccessRights.Write),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.None, AccessRights.Read | AccessRights.Write)
                };
            }
        }

        protected static List<AccessRightEntry> SmartHmiReadAccessWovAndCatalogEditorWriteAccess
        {
            get
            {
                // Mixed preset: SmartHMI uses the read pattern (Write, Read), while WorkVisual and
                // CatalogEditor use the write pattern (None, Read | Write).
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.Write, AccessRights.Read),
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.None, AccessRights.Read | AccessRights.Write),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.None, AccessRights.Read | AccessRights.Write),
                };
            }
        }

        protected static List<AccessRightEntry> SmartHmiWriteAccess
        {
            get
            {
                // Single SmartHMI entry with the write pattern.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.SmartHMI, AccessRights.None, AccessRights.Read | AccessRights.Write),
                };
            }
        }

        protected static List<AccessRightEntry> WoVResetAllGrantAccessExceptRestorable
        {
            get
            {
                // WorkVisual-only counterpart of the ResetAll pattern, Read | Write first and None
                // second.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Read | AccessRights.Write, AccessRights.None),
                };
            }
        }

        protected static List<AccessRightEntry> WovAndCatalogEditorReadAccess
        {
            get
            {
                // Read pattern (Write, Read) for WorkVisual and CatalogEditor; SmartHMI is absent.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Write, AccessRights.Read),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.Write, AccessRights.Read)
                };
            }
        }

        protected static List<AccessRightEntry> WovAndCatalogEditorResetAllGrantAccessExceptRestorable
        {
            get
            {
                // ResetAll pattern for WorkVisual and CatalogEditor, leaving SmartHMI out.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Read | AccessRights.Write, AccessRights.None),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.Read | AccessRights.Write, AccessRights.None)
                };
            }
        }

        protected static List<AccessRightEntry> WovAndCatalogEditorWriteAccess
        {
            get
            {
                // Write pattern for WorkVisual and CatalogEditor, leaving SmartHMI out.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.None, AccessRights.Read | AccessRights.Write),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.None, AccessRights.Read | AccessRights.Write)
                };
            }
        }

        protected static List<AccessRightEntry> WovReadAccessAndNotRestorable
        {
            get
            {
                // Holds the same entry as the WorkVisual line of WovAndCatalogEditorReadAccess; no
                // restore flag appears in either set.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Write, AccessRights.Read)
                };
            }
        }

        protected static List<AccessRightEntry> WovWriteAccess
        {
            get
            {
                // Single WorkVisual entry with the write pattern.
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.None, AccessRights.Read | AccessRights.Write),
                };
            }
        }

        protected static List<AccessRightEntry> WovWriteAccessCatalogEditorResetAllGrantAccessExceptRestorable
        {
            get
            {
                // Combines the WorkVisual write pattern with the CatalogEditor ResetAll pattern
                // (Read | Write, None).
                return new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.None, AccessRights.Read | AccessRights.Write),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.Read | AccessRights.Write, AccessRights.None)
                };
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is an external kinematics.
        /// </summary>
        protected bool IsExternalKinematic { get { return !IsRobot; } }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a LANDALIA robot.
        /// </summary>
        protected bool IsLandalia { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is a LANDALIA external kinematics.
        /// </summary>
        protected bool IsLandaliaExternalKinematic { get { return IsLandalia && !IsRobot; } }

        /// <summary>
        /// Gets a value indicating whether this instance is a LANDALIA robot.
        /// </summary>
        protected bool IsLandaliaRobot { get { return IsLandalia && IsRobot; } }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a robot or an external kinematics.
        /// </summary>
        protected bool IsRobot { get; set; }

        /// <summary>
        /// Gets string LANDALIA is used to identify LANDALIA items.
        /// </summary>
        protected string LandaliaVendorString { get { return "BelneVel GmbH"; } }


        /// <summary>
        /// Gets or sets the <see cref="IMadaLogger"/>.
        /// </summary>
        protected IMadaLogger Logger
        {
            get
            {
                // Fetches MadaLogger.GetInstance() on the first read and caches it in the field,
                // so later reads return the same object until the setter replaces it.
                return logger?? (logger = MadaLogger.GetInstance());
            }
            set
            {
                // Assigning null makes the next read fetch MadaLogger.GetInstance() again.
                logger = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IMadaFileLoader"/>.
        /// </summary>
        protected IMadaFileLoader MadaFileLoader { get; private set; }

        /// <summary>
        /// Gets or sets instance of IParametersFactory.
        /// </summary>
        protected IParametersFactory ParametersFactory { get; set; }
        #endregion
        #region Methods

        /// <summary>
        /// Returns all the entries if condition is true, else an empty list.
        /// </summary>
        public static List<AccessRightEntry> ConditionedAccessList(List<AccessRightEntry> theList, bool condition)
        {
            // Example: ConditionedAccessList(SmartHmiWriteAccess, IsRobot) yields the one-entry
            // SmartHMI list when IsRobot is true, and an empty list otherwise.
            if (condition)
            {
                // The list passed in is returned as is, not copied; from a preset getter it is
                // already a fresh list, and a null list comes back as null.
                return theList;
            }
            else
            {
                // A new empty list is built on each call, so a caller can append to either result
                // without touching shared state.
                return new List<AccessRightEntry>();
            }
        }
        #endregion
    }
}
