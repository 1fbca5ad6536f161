/*
 * View model that builds a fixed three-row list of access-right entries for one domain object, in
 * the order WorkVisual, SmartHMI, catalog editor, and tracks which row is selected. The
 * access-rights manager is fetched from the application's service locator on first use and then
 * cached. A shared icon image is exposed for binding.
 */
using System;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.CoreUtil.Windows;
using System.Collections.ObjectModel;
using System.Windows.Media;
namespace BelneVel.MadaConfiguration.WorkVisual.View.AccessRights
{
    public class AccessRightsViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Loaded once for the type and shared by every instance through Source.
        /// </summary>
        private static readonly ImageSource theSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/View/Resources/AccessRight.ico"));

        private IAccessRightsManager accessRightsManager;
        private SingleAccessRightViewModel selectedAccessRight;

        public AccessRightsViewModel(IDomainObject theObject)
        {
            // Materialized once, so the three lookups below scan the same list instead of querying
            // the manager again.
            var accessRights = AccessRightsManager.GetAccessRightList(theObject).ToList();
            AccessRights = new ObservableCollection<SingleAccessRightViewModel>();
            // FirstOrDefault yields null when the object has no right for that tool, and a row is
            // still added with that null, so the list always has exactly three entries.
            var workVisual = accessRights.FirstOrDefault(ar => ar.Identifier == KnownTools.WorkVisual.ToString());
            AccessRights.Add(new SingleAccessRightViewModel(theObject, workVisual, KnownTools.ToolNameWorkVisual));
            var smartHmi = accessRights.FirstOrDefault(ar => ar.Identifier == KnownTools.SmartHMI.ToString());
            AccessRights.Add(new SingleAccessRightViewModel(theObject, smartHmi, KnownTools.ToolNameSmartHmi));
            var catalogEditor = accessRights.FirstOrDefault(ar => (ar.Identifier == KnownTools.CatalogEditor.ToString()));
            AccessRights.Add(new SingleAccessRightViewModel(theObject, catalogEditor, KnownTools.ToolNameCatalogEditor));
        }

        public ObservableCollection<SingleAccessRightViewModel> AccessRights { get; set; }

        public IAccessRightsManager AccessRightsManager
        {
            // Resolved on first access and stored; the constructor is the first caller.
            get { return accessRightsManager ?? (accessRightsManager = TheApplication.GetEssentialService<IAccessRightsManager>()); }
        }

        public SingleAccessRightViewModel SelectedAccessRight
        {
            get { return selectedAccessRight; }
            set
            {
                // Assigning the same instance raises no notification, while clearing a selection
                // to null does notify.
                if (ReferenceEquals(selectedAccessRight, value))
                {
                    return;
                }
                selectedAccessRight = value;
                FirePropertyChanged(() => this.SelectedAccessRight);
            }
        }

        public ImageSource Source
        {
            get
            {
                return theSource;
            }
        }
    }
}
