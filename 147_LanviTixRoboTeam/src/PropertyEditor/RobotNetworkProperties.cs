/*
 * Exposes a robot network's settings to a property grid as named descriptors. They are built
 * lazily on the first GetProperties call and cached by name. The constructor subscribes to the
 * network's Changed event. The handler then either refreshes single descriptors in place, or drops
 * the cache and raises PropertyCollectionChanged so the consumer calls GetProperties again and
 * gets a rebuilt set. Dispose removes the subscription. The handler looks descriptors up by the
 * names given in CreateProperties, so those strings must stay in step.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using LanviTix.ProgrammingCore.RoboTeam;
using LanviTix.Properties;
using LanviTix.RoboTeam.Properties;
using TelveVo.Create3D;

namespace LanviTix.RoboTeam.PropertyEditor
{
    internal class RobotNetworkProperties : IPropertyBox, IPropertyProvider, INotifyPropertyCollectionChanged
    {
        private readonly IRobotNetwork robotNetwork;
        private readonly IMessageBoxService messageBox;

        /// <summary>
        /// Null until the first GetProperties call and again after ReloadAll. It is keyed by
        /// descriptor Name, so two descriptors with the same name would make ToDictionary throw.
        /// </summary>
        private Dictionary<string, IPropertyDescriptor> properties;
        private bool disposed;

        public event System.EventHandler PropertyCollectionChanged;

        public RobotNetworkProperties(IRobotNetwork robotNetwork, IMessageBoxService messageBox)
        {
            this.robotNetwork = robotNetwork;
            this.messageBox = messageBox;
            this.robotNetwork.Changed += OnRobotNetworkChanged;
        }

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            if (properties == null)
            {
                // ToDictionary enumerates the whole iterator, so every descriptor, including one
                // RoboTeamProperties per team, is created here in one pass.
                properties = CreateProperties().ToDictionary(p => p.Name, p => p);
            }

            return properties.Values;
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The handler is detached only on the first call with disposing true; later calls just
            // set the flag again.
            if (!disposed && disposing)
            {
                robotNetwork.Changed -= OnRobotNetworkChanged;
            }
            disposed = true;
        }

        /// <summary>
        /// Some values are snapshots taken when this runs: the time-master choices and the members
        /// visibility. Afterwards only OnRobotNetworkChanged updates them.
        /// </summary>
        private IEnumerable<IPropertyDescriptor> CreateProperties()
        {
            yield return PropertySetup.For("PositionMatrix", new PositionMatrixValue(IoC.Get<IManipulateViewModel>(),
                IoC.Get<ITranslationRotationService>()));

            yield return PropertySetup.For("Name", () => robotNetwork.Name, v => robotNetwork.Name = v)
                .WithDisplayName(Resources.NetworkName);

            yield return new SimPropertyDescriptor(robotNetwork.Component.GetProperty(@"Material"));

            yield return PropertySetup.For("Visible", () => robotNetwork.Component.IsVisible, v =>
                {
                    robotNetwork.Component.IsVisible = v;
                    // Requests a render so the viewport shows the visibility change at once.
                    IoC.Get<IRenderService>().RequestRender();
                })
                .WithDisplayName(Resources.NetworkVisible);

            yield return PropertySetup.For("TimeMaster", () => robotNetwork.TimeMaster, v => robotNetwork.TimeMaster = v)
                .SetAllowedValues(GetPossibleTimeMasters())
                .WithDisplayName(Resources.TimeMaster);

            yield return PropertySetup.For("GetMembers", () => string.Join(System.Environment.NewLine,
                    robotNetwork.GetMembers().Select(c => c.Name)))
                .UseInfoBlock(InfoBlockStyle.Default)
                .WithDisplayName(Resources.NetworkMembers)
                .SetVisibility(robotNetwork.GetMembers().Any());

            yield return PropertySetup.For("CreateNewRoboTeam", () => string.Empty)
                .UseButton(() => robotNetwork.CreateNewRoboTeam())
                .WithDisplayName(Resources.AddNewRoboTeam);

            // The index keeps keys unique even if two teams share a name, giving keys like Team0,
            // Team1 in enumeration order. After a reload, the same key may therefore belong to a
            // different team.
            int index = 0;
            foreach (var roboTeam in robotNetwork.GetRoboTeams())
            {
                yield return PropertySetup
                    .For($"Team{index}", new RoboTeamProperties(roboTeam, messageBox))
                    .WithGroup(roboTeam.Name)
                    .SetGroupActions(new PropertyGridAction("DeleteTeam",
                        Resources.DeleteRoboTeamToolTip, () => roboTeam.Remove(), "rDelete"));
                index++;
            }
        }
        private void OnRobotNetworkChanged(object sender, RobotNetworkChangedEventArgs e)
        {
            // Change types not listed here are ignored. Renamed returns without any refresh.
            switch (e.ChangeType)
            {
                case RobotNetworkChangeType.TimeMasterChanged:
                    // The null-conditional covers the case where descriptors have not been built
                    // yet or the name is not adaptable. In that case there is nothing to refresh.
                    GetPropertyDescriptor(@"TimeMaster")?.RaiseValueChanged();
                    return;

                case RobotNetworkChangeType.Renamed:
                    return;

                case RobotNetworkChangeType.RobotTeamAdded:
                case RobotNetworkChangeType.RobotTeamDeleted:
                case RobotNetworkChangeType.Deleted:
                case RobotNetworkChangeType.MaterialChanged:
                    // These changes alter the team list or the Material descriptor taken from the
                    // component, so the whole set is rebuilt instead of patched.
                    ReloadAll();
                    return;
                case RobotNetworkChangeType.MemberAdded:
                case RobotNetworkChangeType.MemberDeleted:
                case RobotNetworkChangeType.ComponentSet:
                case RobotNetworkChangeType.ComponentRemoved:
                    // Member changes are patched in place: the member text, its visibility and the
                    // time-master choices are recomputed from the network's current state.
                    GetPropertyDescriptor(@"GetMembers")?.RaiseValueChanged();
                    GetPropertyDescriptor(@"GetMembers")?.SetVisibility(robotNetwork.GetMembers().Any());
                    GetPropertyDescriptor(@"TimeMaster")?.SetAllowedValues(GetPossibleTimeMasters());
                    GetPropertyDescriptor(@"TimeMaster")?.RaiseValueChanged();
                    return;
            }
        }

        private void ReloadAll()
        {
            // The cache is cleared before the event is raised, so a listener that calls
            // GetProperties in response receives freshly built descriptors.
            properties = null;
            PropertyCollectionChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private AdaptablePropertyDescriptor GetPropertyDescriptor(string name)
        {
            if (properties == null)
            {
                return null;
            }

            // Returns null when the name is absent or the descriptor is not adaptable, such as the
            // SimPropertyDescriptor for Material.
            return properties.TryGetValue(name, out var descriptor) ? descriptor as AdaptablePropertyDescriptor : null;
        }

        private IEnumerable<AllowedValue> GetPossibleTimeMasters()
        {
            // This is an iterator, so GetAllMembers is read each time the result is enumerated,
            // not when the method is called.
            foreach (var component in robotNetwork.GetAllMembers())
            {
                yield return new AllowedValue(component, component.Name);
            }
        }
    }
}
