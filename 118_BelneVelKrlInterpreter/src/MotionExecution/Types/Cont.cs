using System;
using System.Collections.Generic;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
    /// <inheritdoc />
    /// <summary>
    /// Special value type to setup the interpretation of the CONT component of the motion parameters.
    /// </summary>
    public class Cont : Structure, ICont
    {
        /// <summary>Holds the names of the permissible structure components.</summary>
        private static readonly HashSet<string> ComponentNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase){"CVEL", "CPTP", "CDIS", "CORI"};

        /// <summary>constructor for default instance</summary>
        public Cont()
        {
            // All four components start as null, so each getter returns null until a value is set.
            foreach (var name in ComponentNames)
            {
                Add(name, null);
            }
            // Freeze is called only after all four names have been added.
            Freeze();
        }

        /// <summary>
        /// Flag to signal the usage of the automatically-calculated cut velocity Vcut
        /// </summary>
        public int? CVel
        {
            // An unset CVEL reads as null, not 0, so "not set" stays distinct from an explicit 0.
            get { return GetComponentValue("CVEL", () => default(int?)); }
            set { SetComponentValue("CVEL", value); }
        }

        /// <summary>
        /// Flag to signal whether to stop (false) or approximate (true) on a PTP motion.
        /// </summary>
        public int? CPtp
        {
            get { return GetComponentValue("CPTP", () => default(int?)); }
            set { SetComponentValue("CPTP", value); }
        }

        /// <summary>
        /// Distance between robot and programmed approximation end point. Unit [mm]
        /// </summary>
        public double? CDis
        {
            // An unset CDIS reads as null rather than 0.0 mm.
            get { return GetComponentValue("CDIS", () => default(double?)); }
            set { SetComponentValue("CDIS", value); }
        }

        /// <summary>
        /// The maximum deviation (angle) from the current orientation to the end orientation. Unit[°].
        /// </summary>
        public double? COri
        {
            get { return GetComponentValue("CORI", () => default(double?)); }
            set { SetComponentValue("CORI", value); }
        }

        /// <inheritdoc />
        protected override Structure CreateNew()
        {
            // The new instance starts from the default layout, with all four components null.
            return new Cont();
        }
    }
}
