/*
 * Adds a "Network" entry to the property box of a robot controller, where the user can pick
 * nothing, a robot network or a robo team, or create a new network or team from the drop-down. The
 * extender only checks the selection type, then builds a RoboTeamControllerProperties for the
 * controller, ties its disposal to the property box and copies its descriptors into the box. The
 * properties object reads and writes the connection through the controller's node component. It
 * subscribes to the manager's network added, removed and changed events, and on each one rebuilds
 * the choice list and re-reads the value, until it is disposed. A nested template selector indents
 * teams under their networks, but only inside the open drop-down list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.RoboTeam;
using LanviTix.Properties;
using TelveVo.Create3D;

namespace LanviTix.RoboTeam.PropertyEditor
{
    /// <summary>
    /// Extends robot controller properties with the network property.
    /// </summary>
    [Export(typeof(IPropertyExtender))]
    public class RoboTeamControllerExtender : IPropertyExtender
    {
        /// <summary>
        /// Shared with every properties object this extender creates; it supplies the list of
        /// networks and creates new ones for the drop-down actions.
        /// </summary>
        private readonly IRoboTeamManager roboTeamManager;

        [ImportingConstructor]
        public RoboTeamControllerExtender(IRoboTeamManager roboTeamManager)
        {
            this.roboTeamManager = roboTeamManager;
        }

        /// <summary>
        /// Gets the priority.
        /// </summary>
        public int Priority => 10;

        /// <summary>
        /// Gets a value indicating whether the resolver has resolva able properties for the selected object.
        /// </summary>
        /// <param name="selectedObject">
        /// The selected object.
        /// </param>
        /// <returns>
        /// <see langword="true" /> if the resolver has with resolva able properties; otherwise <see langword="false" />.
        /// </returns>
        public bool CanHandle(object selectedObject)
        {
            // Only the type is checked here; invalid controllers or nodes are handled later by the
            // getter and setter, which then return null or do nothing.
            return selectedObject is IRobotController;
        }

        /// <summary>
        /// Adds the properties for the selected object.
        /// </summary>
        /// <param name="selectedObject">
        /// The selected object.
        /// </param>
        /// <param name="propertyBox">The property box to use.</param>
        public void Extend(object selectedObject, IExtendablePropertyBox propertyBox)
        {
            // The cast throws InvalidCastException if Extend is called for an object that
            // CanHandle would reject.
            var robotController = (IRobotController)selectedObject;
            var extender = new RoboTeamControllerProperties(robotController, roboTeamManager);
            // The extender holds event subscriptions on the manager, so the manager keeps it alive
            // and refreshing until Dispose runs; the property box's dispose callback is what ends
            // that.
            propertyBox.RegisterDisposeCallback(() => extender.Dispose());
            foreach (IPropertyDescriptor property in extender.GetProperties())
            {
                propertyBox.Properties.Add(property);
            }
        }
    }

    /// <summary>
    /// Backs the single "Network" property of one robot controller and keeps its choice list in
    /// step with the manager's networks and teams.
    /// </summary>
    internal class RoboTeamControllerProperties : IPropertyProvider, IDisposable
    {
        private readonly IRobotController robotController;
        private readonly IRoboTeamManager roboTeamManager;
        /// <summary>
        /// Built once in the constructor; Refresh replaces its allowed values in place rather than
        /// creating a new descriptor.
        /// </summary>
        private readonly PropertyDescriptor<object> networkProperty;

        private bool disposed;

        public RoboTeamControllerProperties(IRobotController robotController, IRoboTeamManager roboTeamManager)
        {
            this.robotController = robotController;
            this.roboTeamManager = roboTeamManager;
            // The getter returns either a network or a team, so the property is typed as object;
            // the combo actions and the template selector shape how the drop-down looks and what
            // it offers.
            networkProperty = PropertySetup
                .For( "Network", GetNetwork, SetNetwork)
                .WithDisplayName(Properties.Resources.RobotNetworkInterfaceName)
                .SetAllowedValues(GetAllAllowedValues())
                .SetComboBoxActions(GetComboBoxActions())
                .UseCustomTemplateSelector(new CustomTemplateSelector());
            // Each subscription here is removed in Dispose; all three events lead to the same
            // Refresh.
            this.roboTeamManager.RobotNetworkAdded += OnRobotNetworkAdded;
            this.roboTeamManager.RobotNetworkRemoved += OnRobotNetworkRemoved;
            this.roboTeamManager.RobotNetworkChanged += OnRobotNetworkChanged;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            yield return networkProperty;
        }

        /// <summary>
        /// Handlers are removed only on an explicit Dispose and only once; the flag is set in every
        /// case, so later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                roboTeamManager.RobotNetworkAdded -= OnRobotNetworkAdded;
                roboTeamManager.RobotNetworkRemoved -= OnRobotNetworkRemoved;
                roboTeamManager.RobotNetworkChanged -= OnRobotNetworkChanged;
            }

            disposed = true;
        }

        /// <summary>
        /// Yields two drop-down actions: one creates a network and one creates a team, each
        /// connecting the controller straight away.
        /// </summary>
        private IEnumerable<PropertyGridAction> GetComboBoxActions()
        {
            yield return new PropertyGridAction(
                "NewNetwork",
                Properties.Resources.NewRobotNetwork,
                CreateRobotNetwork);
            yield return new PropertyGridAction(
                "NewTeam",
                Properties.Resources.NewRobotTeam,
                CreateRoboTeam);
        }

        private void OnRobotNetworkAdded(object sender, RobotNetworkEventArgs e)
        {
            Refresh();
        }

        private void OnRobotNetworkRemoved(object sender, RobotNetworkEventArgs e)
        {
            Refresh();
        }

        private void OnRobotNetworkChanged(object sender, RobotNetworkChangedEventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Replaces the choice list so added, removed or changed networks show up, then raises
        /// value changed so the editor calls GetNetwork again for the current selection.
        /// </summary>
        private void Refresh()
        {
            networkProperty.SetAllowedValues(GetAllAllowedValues()).RaiseValueChanged();
        }

        /// <summary>
        /// The empty choice comes first and has a null value, which SetNetwork treats as
        /// disconnect. Each network is then followed by its own teams. With network N1 holding
        /// teams T1 and T2 and network N2 holding none, the list is: empty, N1, T1, T2, N2, and the
        /// selector indents T1 and T2.
        /// </summary>
        private IEnumerable<AllowedValue> GetAllAllowedValues()
        {
            yield return new AllowedValue(null, string.Empty);
            foreach (IRobotNetwork robotNetwork in roboTeamManager.RobotNetworks)
            {
                yield return new AllowedValue(robotNetwork, robotNetwork.Name);
                foreach (IRoboTeam roboTeam in robotNetwork.GetRoboTeams())
                {
                    yield return new AllowedValue(roboTeam, roboTeam.Name);
                }
            }
        }

        /// <summary>
        /// Returns null, matching the empty choice, when the controller or its node is null or not
        /// valid. A connected robot network is checked before a team, so it is the value shown when
        /// the component returns both.
        /// </summary>
        private object GetNetwork()
        {
            if (robotController == null || !robotController.IsValid || robotController.Node == null || !robotController.Node.IsValid)
            {
                return null;
            }

            ISimComponent component = robotController.Node.Component;
            IRobotNetwork robotNetwork = component.GetRobotNetwork();
            if (robotNetwork != null)
            {
                return robotNetwork;
            }

            return component.GetRoboTeam();
        }

        /// <summary>
        /// Does nothing for a null or invalid controller or node. Otherwise the chosen value picks
        /// the call: null disconnects, a network connects to that network, and a team connects to
        /// that team. Any other type throws InvalidOperationException.
        /// </summary>
        private void SetNetwork(object obj)
        {
            if (robotController == null || !robotController.IsValid || robotController.Node == null || !robotController.Node.IsValid)
            {
                return;
            }

            switch (obj)
            {
                case null:
                    robotController.Node.Component.DisconnectNetwork();
                    break;
                case IRobotNetwork roboTeamNetwork:
                    robotController.Node.Component.ConnectRobotNetwork(roboTeamNetwork);
                    break;
                case IRoboTeam roboTeam:
                    robotController.Node.Component.ConnectRoboTeam(roboTeam);
                    break;
                default:
                    throw new InvalidOperationException($"Unexpected network type {obj.GetType()}.");
            }
        }

        private void CreateRobotNetwork()
        {
            // The new network comes from the manager, which then raises its added event, and the
            // controller's component is connected to it.
            IRobotNetwork newRobotNetwork = roboTeamManager.AddRobotNetwork();
            robotController.Node.Component.ConnectRobotNetwork(newRobotNetwork);
        }

        private void CreateRoboTeam()
        {
            // A team always needs a network, so a new network is added first and the controller is
            // connected to a new team inside it, not to the network.
            IRoboTeam roboTeam = roboTeamManager.AddRobotNetwork().CreateNewRoboTeam();
            robotController.Node.Component.ConnectRoboTeam(roboTeam);
        }

        /// <summary>
        /// Picks the template both for the closed combo box's selected value and for each item in
        /// the open list.
        /// </summary>
        private class CustomTemplateSelector : System.Windows.Controls.DataTemplateSelector
        {
            private readonly System.Windows.DataTemplate defaultTextBlockTemplate;
            private readonly System.Windows.DataTemplate indentTextBlockTemplate;

            public CustomTemplateSelector()
            {
                defaultTextBlockTemplate = CreateTextBlockTemplate();
                indentTextBlockTemplate = CreateIndentTextBlockTemplate();
            }

            public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
            {
                var inDropDown = IsDropDownItem(container);

                // The cast throws for items that are not AllowedValue; a null item gets a null
                // template.
                var allowedValue = (AllowedValue)item;
                if (allowedValue == null)
                {
                    return null;
                }

                // Teams are indented only in the open list; a selected team in the closed box uses
                // the plain template, like networks and the empty choice.
                if (inDropDown && allowedValue.Value is IRoboTeam)
                { 
                    return indentTextBlockTemplate;
                }

                return defaultTextBlockTemplate;
            }

            /// <summary>
            /// Walks up the visual tree from the container. A ComboBoxItem reached first means a
            /// list entry, and a ComboBox reached first means the closed box's content. Running out
            /// of parents gives false.
            /// </summary>
            private static bool IsDropDownItem(System.Windows.DependencyObject itemToCheck)
            {
                var check = itemToCheck;
                while (check != null)
                {
                    if (check is System.Windows.Controls.ComboBoxItem)
                    {
                        return true;
                    }

                    if (check is System.Windows.Controls.ComboBox)
                    {
                        return false;
                    }

                    check = System.Windows.Media.VisualTreeHelper.GetParent(check);
                }

                return false;
            }

            /// <summary>
            /// Same as the plain template but with a left margin of 14 units, so teams appear
            /// nested under the network listed above them.
            /// </summary>
            private System.Windows.DataTemplate CreateIndentTextBlockTemplate()
            {
                var dataTemplate = new System.Windows.DataTemplate
                {
                    DataType = typeof(AllowedValue),
                };

                var factory = new System.Windows.FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
                factory.SetBinding(
                    System.Windows.Controls.TextBlock.TextProperty,
                    new System.Windows.Data.Binding(nameof(AllowedValue.DisplayName)));
                factory.SetValue(
                    System.Windows.Controls.TextBlock.MarginProperty,
                    new System.Windows.Thickness(14, 0, 0, 0));

                dataTemplate.VisualTree = factory;
                return dataTemplate;
            }

            /// <summary>
            /// Shows only the choice's display name, with no margin.
            /// </summary>
            private System.Windows.DataTemplate CreateTextBlockTemplate()
            {
                var dataTemplate = new System.Windows.DataTemplate
                {
                    DataType = typeof(AllowedValue),
                };

                var factory = new System.Windows.FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
                factory.SetBinding(
                    System.Windows.Controls.TextBlock.TextProperty,
                    new System.Windows.Data.Binding(nameof(AllowedValue.DisplayName)));

                dataTemplate.VisualTree = factory;
                return dataTemplate;
            }
        }
    }
}
