/*
 * Wraps one kinematic machine as a selectable list entry: it keeps the machine reference, a
 * display name, an offset frame and a selection flag, and raises a change notification for the
 * last three only when the new value differs. SelectKinematicsViewModel creates one entry per
 * machine and rewrites Offset when it applies a new frame.
 */
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.RuntimeTools.AdjustOffsetCommand
{
    using System.Diagnostics;

    /// <summary>
    /// The debugger shows each entry as its name and offset.
    /// </summary>
    [DebuggerDisplay("{Name}, {Offset}")]
    public class KinematicViewModel : NotifyPropertyChanged
    {
        private bool isActive;
        private string name;
        private Frame offset;

        /// <summary>
        ///     Status, ob der Eintrag UI-selektiert ist.
        /// </summary>
        public bool IsActive
        {
            get { return this.isActive; }
            set
            {
                if (value == this.isActive)
                {
                    return;
                }

                this.isActive = value;
                this.FirePropertyChanged(() => this.IsActive);
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification; it is set when the entry is created and
        /// is used to write the offset back to the machine.
        /// </summary>
        public IKinematicMachine KinematicMachine
        {
            get;
            set;
        }

        public string Name
        {
            get { return this.name; }
            set
            {
                if (value == this.name)
                {
                    return;
                }

                this.name = value;
                this.FirePropertyChanged(() => this.Name);
            }
        }

        public Frame Offset
        {
            get { return this.offset; }
            set
            {
                // Equality is decided by Frame.Equals, so assigning an equal frame raises no
                // notification.
                if (value.Equals(this.offset))
                {
                    return;
                }

                this.offset = value;
                this.FirePropertyChanged(() => this.Offset);
            }
        }
    }
}
