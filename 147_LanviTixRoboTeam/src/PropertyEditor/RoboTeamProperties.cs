/*
 * Supplies the property box for one robo team: its name, the shared pendant flag, a read-only
 * member list, the semaphore restore flag, a button that adds a semaphore, and one category per
 * semaphore with a delete action. Descriptors are built lazily on the first GetProperties call and
 * cached by name. Member and semaphore changes drop the cache and raise PropertyCollectionChanged
 * so the editor asks for a fresh set. A shared pendant change only re-raises the value on the
 * cached descriptor. Dispose removes the four team event handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.RoboTeam;
using LanviTix.Properties;
using TelveVo.Create3D;

namespace LanviTix.RoboTeam.PropertyEditor
{
    /// <summary>
    /// Provides property descriptors for the properties of an <see cref="IRoboTeam"/>.
    /// </summary>
    internal class RoboTeamProperties : IPropertyBox, IPropertyProvider, INotifyPropertyCollectionChanged, IDisposable
    {
        private readonly IRoboTeam roboTeam;
        private readonly IMessageBoxService messageBox;

        /// <summary>
        /// Null means the descriptors must be rebuilt on the next GetProperties call; ToDictionary
        /// would throw if two descriptors shared a name.
        /// </summary>
        private Dictionary<string, IPropertyDescriptor> properties;
        private bool disposed;

        public RoboTeamProperties(IRoboTeam roboTeam, IMessageBoxService messageBox)
        {
            this.roboTeam = roboTeam;
            this.messageBox = messageBox;

            this.roboTeam.MemberAdded += OnMemberAdded;
            this.roboTeam.MemberRemoved += OnMemberRemoved;
            this.roboTeam.SharedPendantChanged += OnSharedPendantChanged;
            this.roboTeam.SemaphoresChanged += OnSemaphoresChanged;
        }

        public event EventHandler PropertyCollectionChanged;

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            if (properties == null)
            {
                properties = CreateProperties().ToDictionary(p => p.Name, p => p);
            }

            return properties.Values;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                roboTeam.MemberAdded -= OnMemberAdded;
                roboTeam.MemberRemoved -= OnMemberRemoved;
                roboTeam.SharedPendantChanged -= OnSharedPendantChanged;
                roboTeam.SemaphoresChanged -= OnSemaphoresChanged;
            }

            disposed = true;
        }

        private void OnMemberAdded(object sender, NetworkMemberEventArgs e)
        {
            ReloadAll();
        }

        private void OnMemberRemoved(object sender, NetworkMemberEventArgs e)
        {
            ReloadAll();
        }

        private void OnSharedPendantChanged(object sender, EventArgs e)
        {
            // If nothing has been built yet there is no descriptor to refresh, and the
            // null-conditional skips the call.
            GetPropertyDescriptor("SharedPendant")?.RaiseValueChanged();
        }

        private void OnSemaphoresChanged(object sender, EventArgs e)
        {
            ReloadAll();
        }

        private void ReloadAll()
        {
            // Visibility and semaphore categories are fixed when descriptors are built, so
            // structural changes need a full rebuild, not a value refresh.
            properties = null;
            PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private IEnumerable<IPropertyDescriptor> CreateProperties()
        {
            yield return PropertySetup.For(
                    "Name",
                    () => roboTeam.Name,
                    (string v) => roboTeam.Name = v)
                .WithDisplayName(Properties.Resources.RoboTeamName);

            yield return PropertySetup.For(
                    "SharedPendant",
                    () => roboTeam.SharedPendant,
                    SetSharedPendant)
                .WithDisplayName(Properties.Resources.SharedPendant);

            yield return PropertySetup.For(
                    "GetMembers",
                    () => string.Join(Environment.NewLine, roboTeam.GetMembers().Select(c => c.Name)))
                .UseInfoBlock(InfoBlockStyle.Default)
                .WithDisplayName(Properties.Resources.NetworkMembers)
                .SetVisibility(roboTeam.GetMembers().Any());

            yield return PropertySetup.For(
                    "SemaphoresRestore",
                    () => roboTeam.SemaphoresRestore,
                    (bool v) => roboTeam.SemaphoresRestore = v)
                .WithDisplayName(Properties.Resources.RoboTeamRestoreWorkspaces)
                .SetVisibility(roboTeam.Semaphores.Any());

            yield return PropertySetup.For("AddSemaphore", () => string.Empty)
                .UseButton(() => roboTeam.AddSemaphore())
                .WithDisplayName(Properties.Resources.RoboTeamCreateWorkspace);

            // The index, not the semaphore name, forms the descriptor key, so two semaphores with
            // the same name still get distinct keys, such as Semaphore0 and Semaphore1.
            var index = 0;
            foreach (ISemaphore semaphore in roboTeam.Semaphores)
            {
                yield return PropertySetup.For($"Semaphore{index}", new SemaphoresProperties(semaphore))
                    .WithCategory(semaphore.Name)
                    .SetCategoryActions(new[]
                    {
                        new PropertyGridAction(
                            "DeleteSemaphore",
                            Properties.Resources.DeleteWorkspaceToolTip,
                            () => { semaphore.Remove(); },
                            "rDelete"),
                    });
                ++index;
            }
        }

        /// <summary>
        /// Turning the flag on is always applied. Turning it off is applied only when the team has
        /// no linked base. Otherwise the value stays true, the descriptors are rebuilt so the
        /// editor shows it as true again, and an error names the first linked base and its owner
        /// component.
        /// </summary>
        private void SetSharedPendant(bool value)
        {
            if (value)
            {
                roboTeam.SharedPendant = true;
                return;
            }

            IRobotFrame linkedBase = roboTeam.GetAllLinkedBases().FirstOrDefault();
            if (linkedBase == null)
            {
                roboTeam.SharedPendant = false;
            }
            else
            {
                ReloadAll();
                messageBox.Show(
                    string.Format(Properties.Resources.DeactivatingSharedPendantNotAllowed, linkedBase.Name, linkedBase.GetOwnerComponent().Name),
                    Properties.Resources.Error,
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Returns null when descriptors are not built, the name is unknown, or the descriptor is
        /// not an AdaptablePropertyDescriptor.
        /// </summary>
        private AdaptablePropertyDescriptor GetPropertyDescriptor(string name)
        {
            if (properties == null)
            {
                return null;
            }

            if (properties.TryGetValue(name, out IPropertyDescriptor descriptor))
            {
                if (descriptor is AdaptablePropertyDescriptor treeItemProperty)
                {
                    return treeItemProperty;
                }
            }

            return null;
        }
    }
}
