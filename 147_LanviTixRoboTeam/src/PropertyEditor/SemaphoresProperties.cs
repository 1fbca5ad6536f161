/*
 * Exposes a semaphore's name, master, sequence number and robot selection as property grid
 * descriptors, built once in the constructor and cached by name. Robots uses a multi-select combo
 * box. Its getter lists every member of the semaphore's robo team, marked by whether it is in
 * semaphore.Robots, and its setter writes back only the marked ones. The master choices come from
 * the semaphore's assigned robots.
 */
using System.Collections.Generic;
using System.Linq;
using LanviTix.ProgrammingCore.RoboTeam;
using LanviTix.Properties;
using LanviTix.RoboTeam.Properties;
using TelveVo.Create3D;

namespace LanviTix.RoboTeam.PropertyEditor
{
    internal class SemaphoresProperties : IPropertyBox, IPropertyProvider, INotifyPropertyCollectionChanged
    {
        private readonly ISemaphore semaphore;
        /// <summary>
        /// Filled once in the constructor and never rebuilt, so PropertyCollectionChanged is not
        /// needed to refresh it.
        /// </summary>
        private readonly Dictionary<string, IPropertyDescriptor> properties;
        private bool disposed;

        public event System.EventHandler PropertyCollectionChanged;

        public SemaphoresProperties(ISemaphore semaphore)
        {
            this.semaphore = semaphore;
            this.properties = CreateProperties().ToDictionary(p => p.Name, p => p);
        }

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            return properties.Values;
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only sets the flag; this class holds no event subscriptions to release.
            disposed = true;
        }

        private IEnumerable<IPropertyDescriptor> CreateProperties()
        {
            yield return PropertySetup.For("Name", () => semaphore.Name, v => semaphore.Name = v)
                .WithDisplayName(Resources.SemaphoreName);

            yield return PropertySetup.For("Master", () => semaphore.Master, v => semaphore.Master = v)
                .WithDisplayName(Resources.SemaphoreMaster)
                .SetAllowedValues(GetAllowedSemaphoreMasters());

            yield return PropertySetup.For("SequenceNumber", () => semaphore.SequenceNumber, v => semaphore.SequenceNumber = v)
                .WithDisplayName(Resources.SemaphoreSequenceNumber)
                .WithDescription(Resources.SemaphoreSequenceNumberDescription);

            yield return PropertySetup
                .For("Robots", GetSelectableRobots, SetSelectedRobots)
                .WithDisplayName(Resources.SemaphoreRobots)
                .WithDescription(Resources.SemaphoreRobotsDescription)
                .UseMultiSelectComboBox();
        }

        /// <summary>
        /// Rebuilt on every read. Example: team members A, B and C with Robots = [B] give A
        /// unselected, B selected and C unselected.
        /// </summary>
        private List<SelectableValue> GetSelectableRobots()
        {
            var itemList = new List<SelectableValue>();
            var selectedRobots = semaphore.Robots;
            foreach (var member in semaphore.RoboTeam.GetMembers())
            {
                itemList.Add(new SelectableValue(member, member.Name, selectedRobots.Contains(member)));
            }

            return itemList;
        }

        private void SetSelectedRobots(List<SelectableValue> selectableValues)
        {
            // Replaces the whole Robots list in the combo's order. The cast works because
            // GetSelectableRobots stores each member as the Value. If nothing is selected, the
            // result is an empty list.
            semaphore.Robots = selectableValues.Where(v => v.IsSelected).Select(s => (ISimComponent)s.Value).ToList();
        }

        private IEnumerable<AllowedValue> GetAllowedSemaphoreMasters()
        {
            // Only robots already assigned to the semaphore are offered as master.
            foreach (var robot in semaphore.Robots)
            {
                yield return new AllowedValue(robot, robot.Name);
            }
        }
    }
}
