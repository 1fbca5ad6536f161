/*
 * Shows a controller component as a diagram node and keeps the node's Text and the component's
 * DisplayName in step in both directions. The constructor subscribes to the component's
 * ObjectChanged event and builds the tooltip once, so later current changes are not shown. Dispose
 * unsubscribes and clears Component, after which ComponentType reports "Unknown".
 */
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Interfaces;
using System;
using System.Linq;
using System.Text;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel
{
    public class ControllerComponentNodeViewModel : NodeViewModel
    {
        public ControllerComponentNodeViewModel(IControllerComponent component, [NotNull] string templateKey, IMadaConnectionManager connectionManager, IMadaServices madaServices) : base(connectionManager, component)
        {
            // Only templateKey is checked; a null component fails with a NullReferenceException at
            // the event subscription.
            if (templateKey == null)
                throw new ArgumentNullException("templateKey");
            this.madaServices = madaServices;
            TemplateKey = templateKey;
            Component = component;
            Component.ObjectChanged += ComponentChanged;
            Text = component.DisplayName;
            ToolTip = CreateToolTipInfo();
        }

        public IControllerComponent Component { get; private set; }

        public string ComponentType => Component != null ? Component.ComponentType : "Unknown";

        public string TemplateKey { get; private set; }

        public string ToolTip { get; private set; }

        public override void OnPropertyChanged(Northwoods.GoXam.Model.ModelChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Writes label edits back to the component; ComponentChanged handles the reverse
            // direction, copying renames in the model into Text.
            if (e.PropertyName == "Text")
                Component.DisplayName = Text;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (Component != null)
            {
                Component.ObjectChanged -= ComponentChanged;
                Component = null;
            }
        }

        private void ComponentChanged(object sender, Syritia.ObjectStore.Model.ObjectChangedEventArgs e)
        {
            // Only Set alterations refresh the label, and all other alteration types are ignored.
            if (e.AlterationType == Syritia.ObjectStore.Model.AlterationType.Set)
                Text = Component.DisplayName;
        }

        private string CreateToolTipInfo()
        {
            // Only the two component kinds tested here get a tooltip; all others get null. For a
            // Ksp300x2, zero entries are dropped, so currents {40, 0, 20} give ": 40, 20", while
            // other kinds keep zeros. A null or empty current array yields an empty string, not
            // null.
            if (ControllerComponentTypes.IsKsp(Component) || ControllerComponentTypes.IsKpp(Component))
            {
                var sb = new StringBuilder();
                int[] currents = madaServices.GetCurrents(Component);
                if (currents != null && currents.Any())
                    if (ControllerComponentTypes.IsKsp300x2(Component))
                        sb.AppendLine(Properties.Resources.servoCurrents + " [A]: " + string.Join(", ", currents.Where(current => current != 0)));
                    else
                        sb.AppendLine(Properties.Resources.servoCurrents + " [A]: " + string.Join(", ", currents));
                return sb.ToString();
            }

            return null;
        }

        private readonly IMadaServices madaServices;
    }
}
