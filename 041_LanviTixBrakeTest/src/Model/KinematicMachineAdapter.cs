using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Windows;
using LanviTix.BrakeTest.Interfaces;
using LanviTix.BrakeTest.Commands;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.BrakeTest.Model
{
    /// <summary>
    /// Wraps one kinematic machine for the brake-test page: one adapter per kinematic node, plus a
    /// tri-state summary over the editable nodes only.
    /// </summary>
    public class KinematicMachineAdapter : NotifyPropertyChanged, IKinematicMachineAdapter
    {
        /// <summary>
        /// Filtered once in the constructor; nodes whose editability changes later are not added to
        /// or removed from this list.
        /// </summary>
        private IEnumerable<IKinematicNodeAdapter> EditableKinematicNodeAdapters { get; }

        public string Name { get; }

        public bool IsAnyAxisEditable => KinematicNodeAdapters.Any(kinematicNodeAdapter => kinematicNodeAdapter.IsEditable);

        public IEnumerable<IKinematicNodeAdapter> KinematicNodeAdapters { get; }

        /// <summary>
        /// -- False:     N o n e   o f   u n d e r l y i n g   a d a p t e r s   i n   e d i t a b l e   a x e s    c o l l e c t i o n
        ///            i n c l u d e   a c t i v a t i o n   o f   B r a k e T e s t   f l a g .
        /// -- True:      A l l   u n d e r l y i n g   a d a p t e r s   i n   e d i t a b l e   a x e s   c o l l e c t i o n
        ///            i n c l u d e   a c t i v a t i o n   o f   B r a k e T e s t   f l a g .
        /// -- Null:      S o m e   o f   a d a p t e r s   h a v e   d i f f e r e n t   v a l u e s   i n
        ///            c u r r e n t   u n d e r l y i n g   u s e r    c h o i c e .
        /// </summary>
        public bool? IsCurrentBrakeTestsEnabled
        {
            get
            {
                // An empty editable set reports false, so a machine with only non-editable axes
                // shows an unchecked box rather than an indeterminate one.
                if (!EditableKinematicNodeAdapters.Any() ||
                    EditableKinematicNodeAdapters.All(kinematicNodeAdapter => !kinematicNodeAdapter.IsBrakeTestEnabled.Current))
                {
                    return false;
                }
                if (EditableKinematicNodeAdapters.All(kinematicNodeAdapter => kinematicNodeAdapter.IsBrakeTestEnabled.Current))
                {
                    return true;
                }
                return null;
            }
            set
            {
                // Null (indeterminate) from the UI is treated as false, so cycling a three-state
                // checkbox clears every editable axis.
                EditableKinematicNodeAdapters.ForEach(kinematicNodeAdapter => kinematicNodeAdapter.IsBrakeTestEnabled.Current =
                                                          value == true);
                // Each node change also raises this via the handler below, so one set can fire the
                // notification several times.
                FirePropertyChanged(nameof(IsCurrentBrakeTestsEnabled));
            }
        }

        public BrakeTestTouchUpCommand BrakeTestTouchUpCommand { get; }

        public bool IsRobot { get; }

        public KinematicMachineAdapter(IKinematicMachine kinematicMachine)
        {
            Name = kinematicMachine.DisplayName;

            // Materialized with ToList so the handlers subscribed below stay attached to the same
            // adapter instances that are enumerated later.
            KinematicNodeAdapters = kinematicMachine.KinematicNodes.
                Select(kinematicNode => new KinematicNodeAdapter(kinematicNode)).
                ToList();

            EditableKinematicNodeAdapters = KinematicNodeAdapters.Where(kinematicNodeAdapter =>
                kinematicNodeAdapter.IsEditable).
                ToList();

            IsRobot = kinematicMachine.IsRobot;

            // When no component has this exact display name, the command receives a null robot.
            BrakeTestTouchUpCommand = IsRobot ? new BrakeTestTouchUpCommand(
                IoC.Get<IApplication>().World.Components
                .FirstOrDefault(component => component.Name.Equals(Name))
                ?.GetRobot()) : null;

            // Subscribes on all nodes, not just editable ones, so any change on any node refreshes
            // the summary.
            KinematicNodeAdapters.ForEach(kinematicNodeAdapter =>
                kinematicNodeAdapter.PropertyChanged += PropertyChangedEventHandler);
        }
        
        private void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            FirePropertyChanged(nameof(IsCurrentBrakeTestsEnabled));
        }
    }
}
