/*
 * Edits the access rights one tool has on one domain object as six flags: visible, writable and
 * restorable, each allowed or denied. The constructor reads the flags from a given access right's
 * Mode or, when none is given, from the rights the access rights manager reports for the tool, and
 * then marks them inherited. Every flag setter keeps related flags consistent, then
 * SetAccessRights combines them, writes them for the tool inside an object store transaction,
 * clears the inherited mark and raises Text. The manager and the object store are fetched from the
 * application on first use.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Text;

using BelneVel.Atoms;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Windows;
using BelneVel.AtomsServices;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.MadaConfiguration.WorkVisual.View.AccessRights
{
    using AccessRights = BelneVel.AtomsServices.AccessRights.AccessRights;

    public class SingleAccessRightViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Fills the backing fields directly rather than the properties, because each flag setter
        /// calls SetAccessRights and would write to the store while the object is still being
        /// built.
        /// </summary>
        public SingleAccessRightViewModel(IDomainObject domainObject, IAccessRight accessRight, string toolName)
        {
            DomainObject = domainObject;

            Tool = toolName;
            if (accessRight != null)
            {
                // Each flag is a bit test on Mode. For example, a Mode holding Visible and
                // WritableDenied yields visibleAllowed and writableDenied true and the other four
                // false.
                visibleAllowed = ((long)accessRight.Mode & (long)AccessRights.Visible) != 0;
                visibleDenied = ((long)accessRight.Mode & (long)AccessRights.VisibleDenied) != 0;
                writableAllowed = ((long)accessRight.Mode & (long)AccessRights.Writable) != 0;
                writableDenied = ((long)accessRight.Mode & (long)AccessRights.WritableDenied) != 0;
                restorableAllowed = ((long)accessRight.Mode & (long)AccessRights.Restorable) != 0;
                restorableDenied = ((long)accessRight.Mode & (long)AccessRights.RestorableDenied) != 0;
            }
            else
            {
                // This branch needs the access rights manager service to be resolvable during
                // construction, since the property fetches it on first use.
                var accessRights = AccessRightsManager.GetAccessRightsForTool(domainObject, KnownTools.GetToolGuid(toolName));
                visibleAllowed = (((int) accessRights) & (int) AccessRights.Visible) != 0;
                visibleDenied = (((int) accessRights) & (int) AccessRights.VisibleDenied) != 0;

                writableAllowed = (((int) accessRights) & (int) AccessRights.Writable) != 0;
                writableDenied = (((int) accessRights) & (int) AccessRights.WritableDenied) != 0;

                restorableAllowed = (((int)accessRights) & (int)AccessRights.Restorable) != 0;
                restorableDenied = (((int)accessRights) & (int)AccessRights.RestorableDenied) != 0;

                // Set after the fields to mark that these flags came from the manager rather than
                // from an explicit access right.
                RightsAreInherited = true;
            }
        }

        /// <summary>
        /// Each instance loads its own copies of the three tool icons that ImageSource chooses
        /// from.
        /// </summary>
        private readonly ImageSource catalogEditor = new BitmapImage(new Uri("pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/View/Resources/CatalogEditor.ico"));
        private readonly ImageSource smartHmi = new BitmapImage(new Uri("pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/View/Resources/SmartHmi.ico"));
        private readonly ImageSource workVisual = new BitmapImage(new Uri("pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/View/Resources/wvApp.ico"));

        private IAccessRightsManager accessRightsManager;
        private bool rightsAreInherited;

        public bool RightsAreInherited
        {
            get { return rightsAreInherited; }
            set 
            {
                if (rightsAreInherited == value)
                    return;

                rightsAreInherited = value;
                FirePropertyChanged(() => RightsAreInherited);
            }
        }

        public IAccessRightsManager AccessRightsManager
        {
            get
            {
                // Resolved on first access and kept for later calls.
                if (accessRightsManager == null)
                    accessRightsManager = TheApplication.GetEssentialService<IAccessRightsManager>();
                return accessRightsManager;
            }
        }
        public IDomainObject DomainObject
        {
            get;
            private set;
        }
        public ImageSource ImageSource
        {
            get
            {
                // Compares the tool name exactly with the known tool names; any other name yields
                // no icon.
                if (Tool == KnownTools.ToolNameWorkVisual)
                    return workVisual;
                if (Tool == KnownTools.ToolNameSmartHmi)
                    return smartHmi;
                if (Tool == KnownTools.ToolNameCatalogEditor)
                    return catalogEditor;
                return null;
            }
        }
        private IObjectStore objectStore;
        public IObjectStore ObjectStore
        {
            get
            {
                if (objectStore == null)
                {
                    objectStore = TheApplication.GetEssentialService<IObjectStore>();
                }
                return objectStore;
            }
        }
        private bool restorableAllowed;
        public bool RestorableAllowed
        {
            get { return restorableAllowed; }
            set
            {
                // Allowing restore clears the denial, but clearing the allowance leaves the denial
                // untouched. The store is written on every assignment, even when the value does
                // not change.
                restorableAllowed = value;
                if (value)
                {
                    restorableDenied = false;
                    FirePropertyChanged(() => RestorableDenied);
                }
                SetAccessRights();
            }
        }
        private bool restorableDenied;
        public bool RestorableDenied
        {
            get { return restorableDenied; }
            set
            {
                restorableDenied = value;
                if (value)
                {
                    restorableAllowed = false;
                    FirePropertyChanged(() => RestorableAllowed);
                }
                SetAccessRights();
            }
        }
        public bool ShowWarning
        {
            get
            {
                // Reads the effective rights from the manager, not the local flags. For the
                // catalog editor it warns when Visible is missing or VisibleDenied is set; for
                // example, rights of Writable alone give a warning.
                if (Tool == KnownTools.ToolNameCatalogEditor)
                {
                    var ca = AccessRightsManager.GetAccessRightsForTool(DomainObject, KnownTools.CatalogEditor);
                    if ((((int)ca) & (int)AccessRights.Visible) == 0 || (((int)ca) & (int)AccessRights.VisibleDenied) != 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public string Text
        {
            get
            {
                // Lists each set flag followed by a space, so VisibleAllowed with WritableDenied
                // gives "Visible WritableDenied "; with no flags set the result is "None".
                StringBuilder builder = new StringBuilder();
                if (VisibleAllowed)
                {
                    builder.Append("Visible ");
                }
                if (VisibleDenied)
                {
                    builder.Append("VisibleDenied ");
                }
                if (WritableAllowed)
                {
                    builder.Append("Writable ");
                }
                if (WritableDenied)
                {
                    builder.Append("WritableDenied ");
                }
                if (RestorableAllowed)
                {
                    builder.Append("Restorable ");
                }
                if (RestorableDenied)
                {
                    builder.Append("RestorableDenied ");
                }

                var result = builder.ToString();
                if (string.IsNullOrEmpty(result))
                    return "None";

                return result;
            }
        }
        private string tool;
        public string Tool
        {
            get { return tool; }
            set 
            { 
                if (tool == value)
                    return;

                tool = value;
                FirePropertyChanged(() => Tool);
            }
        }
        private bool visibleAllowed;
        public bool VisibleAllowed
        {
            get { return visibleAllowed; }
            set
            {
                visibleAllowed = value;
                // Allowing visibility removes its denial; withdrawing visibility also withdraws
                // WritableAllowed.
                if (value)
                {
                    visibleDenied = false;
                    FirePropertyChanged(() => VisibleDenied);
                }
                else
                {
                    writableAllowed = false;
                    FirePropertyChanged(() => WritableAllowed);
                }
                FirePropertyChanged(() => ShowWarning);
                SetAccessRights();
            }
        }
        private bool visibleDenied;
        public bool VisibleDenied
        {
            get { return visibleDenied; }
            set 
            { 
                visibleDenied = value;
                if (value)
                {
                    visibleAllowed = false;
                    FirePropertyChanged(() => VisibleAllowed);
                    writableAllowed = false;
                    FirePropertyChanged(() => WritableAllowed);
                }
                FirePropertyChanged(() => ShowWarning);
                SetAccessRights();
            }
        }
        private bool writableAllowed;
        public bool WritableAllowed
        {
            get { return writableAllowed; }
            set
            {
                writableAllowed = value;
                if (value)
                {
                    writableDenied = false;
                    FirePropertyChanged(() => WritableDenied);
                    visibleDenied = false;
                    FirePropertyChanged(() => VisibleDenied);
                    visibleAllowed = true;
                    FirePropertyChanged(() => VisibleAllowed);
                }
                SetAccessRights();
            }
        }
        private bool writableDenied;
        public bool WritableDenied
        {
            get { return writableDenied; }
            set
            {
                writableDenied = value;
                if (value)
                {
                    writableAllowed = false;
                    FirePropertyChanged(() => WritableAllowed);
                }
                SetAccessRights();
            }
        }

        /// <summary>
        /// Combines the flags into one value; for example, VisibleAllowed with WritableDenied gives
        /// Visible | WritableDenied.
        /// </summary>
        private AccessRights GetRights()
        {
            AccessRights rights = 0;
            if (VisibleDenied)
            {
                rights |= AccessRights.VisibleDenied;
            }
            if (VisibleAllowed)
            {
                rights |= AccessRights.Visible;
            }
            if (WritableAllowed)
            {
                rights |= AccessRights.Writable;
            }
            if (WritableDenied)
            {
                rights |= AccessRights.WritableDenied;
            }
            if (RestorableAllowed)
            {
                rights |= AccessRights.Restorable;
            }
            if (RestorableDenied)
            {
                rights |= AccessRights.RestorableDenied;
            }
            return rights;
        }

        private void SetAccessRights()
        {
            var guid = KnownTools.GetToolGuid(Tool);
            // If KnownTools maps the tool name to Guid.Empty, nothing is stored, and
            // RightsAreInherited and Text stay as they were.
            if (guid == Guid.Empty)
                return;

            using (var trans = new OsTrans(ObjectStore, "AddingAccessRights"))
            {
                // EndUpdate is reached only if the write returns; if SetAccessRightsForTool
                // throws, the transaction is disposed without it.
                var rights = GetRights();
                // ~default(AccessRights) is the value with every bit set; it is passed together
                // with the combined flags for the tool's GUID.
                AccessRightsManager.SetAccessRightsForTool(DomainObject, guid, ~default(AccessRights), rights);
                trans.EndUpdate();
            }
            // Only for the catalog editor does ShowWarning read the stored rights, so only then is
            // it raised again after the write.
            if (guid == KnownTools.CatalogEditor)
                FirePropertyChanged(() => ShowWarning);

            // After a write the flags no longer come from the manager's reported rights, so the
            // inherited mark is cleared.
            RightsAreInherited = false;
            FirePropertyChanged(() => Text);
        }
    }
}
