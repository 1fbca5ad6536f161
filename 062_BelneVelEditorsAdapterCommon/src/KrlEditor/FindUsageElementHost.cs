using System.Windows.Forms.Integration;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl.FindUsage;

namespace BelneVel.EditorsAdapter.Common.KrlEditor
{
    /// <summary>
    /// Represents the hosting class which shows the results of find usages in the control bar of Syritia.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.Integration.ElementHost" />
    /// <seealso cref="Syritia.UIFramework.IControlBarControl" />
    public class FindUsageElementHost : ElementHost, IControlBarControl
    {
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // Site is only set once the control is placed in a container, so this must be called
            // after hosting; before that it throws NullReferenceException.
            var environment = (ISyritiaComponentFramework)this.Site.GetService(typeof(ISyritiaComponentFramework));
            // If the component is missing or is not an IEditorEnvironment, the "as" cast passes
            // null to the view.
            var newControl = new FindUsagesView(environment.GetComponent("BelneVel.EditorsAdapter.EditorsAdapterComponent") as IEditorEnvironment);
            // Set the ElementHost.Child property to the control you want to host.
            Child = newControl;
        }
    }
}
