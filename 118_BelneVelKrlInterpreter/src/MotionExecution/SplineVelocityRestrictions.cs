/*
 * Holds nine on/off switches for spline velocity restrictions and moves them between a typed
 * object and a KRL structure whose components carry ON/OFF enum values. All state lives in one
 * case-insensitive dictionary keyed by the KRL component names, and every property reads or writes
 * its fixed key there. Each constructor first chains to the parameterless one so all nine keys
 * exist before anything is assigned. Reading from a structure turns anything other than an ON enum
 * into false. AssignTo writes back only into components the destination already has.
 */
using BelneVel.KrlInterpreter.Memory;
using System;
using System.Linq;
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.MotionExecution
{
    public class SplineVelocityRestrictions : ISplineVelocityRestrictions, ICloneable
    {
        public SplineVelocityRestrictions()
        {
            // Capacity 9 matches the nine keys added below. The case-insensitive comparer lets
            // "ori_vel" and "ORI_VEL" reach the same entry. The properties use the indexer getter,
            // so a key not added here would make that getter throw KeyNotFoundException.
            flags = new Dictionary<string, bool>(9, StringComparer.InvariantCultureIgnoreCase);
            flags.Add("ORI_VEL", false);
            flags.Add("CART_ACC", false);
            flags.Add("ORI_ACC", false);
            flags.Add("CART_JERK", false);
            flags.Add("ORI_JERK", false);
            flags.Add("ROB_ACC", false);
            flags.Add("ROB_JERK", false);
            flags.Add("EXT_ACC", false);
            flags.Add("EXT_JERK", false);
        }

        /// <summary>
        /// Copies through the property setters, which works only because this() has already created
        /// every key.
        /// </summary>
        public SplineVelocityRestrictions(ISplineVelocityRestrictions source) :
            this()
        {
            if (source == null)
                throw new ArgumentNullException("source");

            OrientationVelocityActivated = source.OrientationVelocityActivated;
            CartesianAccelerationActivated = source.CartesianAccelerationActivated;
            OrientationAccelerationActivated = source.OrientationAccelerationActivated;
            CartesianJerkActivated = source.CartesianJerkActivated;
            OrientationJerkActivated = source.OrientationJerkActivated;
            RobotAxesAccelerationActivated = source.RobotAxesAccelerationActivated;
            RobotAxesJerkActivated = source.RobotAxesJerkActivated;
            ExternalAxesAccelerationActivated = source.ExternalAxesAccelerationActivated;
            ExternalAxesJerkActivated = source.ExternalAxesJerkActivated;
        }

        /// <summary>
        /// Each flag is decoded on its own, so a structure holding only some of the nine components
        /// still yields a complete set, with the absent ones false.
        /// </summary>
        public SplineVelocityRestrictions(IStructure source) :
            this()
        {
            if (source == null)
                throw new ArgumentNullException("source");

            flags["ORI_VEL"] = GetValueFromStructure(source, "ORI_VEL");
            flags["CART_ACC"] = GetValueFromStructure(source, "CART_ACC");
            flags["ORI_ACC"] = GetValueFromStructure(source, "ORI_ACC");
            flags["CART_JERK"] = GetValueFromStructure(source, "CART_JERK");
            flags["ORI_JERK"] = GetValueFromStructure(source, "ORI_JERK");
            flags["ROB_ACC"] = GetValueFromStructure(source, "ROB_ACC");
            flags["ROB_JERK"] = GetValueFromStructure(source, "ROB_JERK");
            flags["EXT_ACC"] = GetValueFromStructure(source, "EXT_ACC");
            flags["EXT_JERK"] = GetValueFromStructure(source, "EXT_JERK");
        }

        /// <summary>
        /// Returns true only when the component exists and holds an EnumValue whose text is "ON" in
        /// any case. For example, #on gives true and #OFF gives false. A plain bool true, a null
        /// value or a missing component all give false.
        /// </summary>
        private static bool GetValueFromStructure(IStructure source, string key)
        { 
            if (!source.ContainsComponent(key))
                return false;

            var value = source.GetValue<object>(key, () => null);

            if (value is EnumValue)
            {
                var en = (EnumValue)value;
                return "ON".Equals(en.StringValue, StringComparison.InvariantCultureIgnoreCase);
            }

            return false;
        }

        /// <summary>
        /// Keys the destination lacks are skipped, so no component is added to it. Present ones
        /// receive a new EnumValue of "ON" or "OFF", written without the '#' that ToEnumLiteral
        /// adds.
        /// </summary>
        private void AssignValueToStructure(IStructure destination, string key)
        {
            if (!destination.ContainsComponent(key))
                return;

            destination.SetValue(key, new EnumValue(flags[key] ? "ON" : "OFF"));
        }

        /// <summary>
        /// Built once with every flag false and handed to every reader of Default. Callers wanting
        /// an independent instance use Clone.
        /// </summary>
        public static SplineVelocityRestrictions Default { get; } = new SplineVelocityRestrictions();

        public bool OrientationVelocityActivated
        {
            get => flags["ORI_VEL"];
            set => flags["ORI_VEL"] = value;
        }

        public bool CartesianAccelerationActivated
        {
            get => flags["CART_ACC"];
            set => flags["CART_ACC"] = value;
        }

        public bool OrientationAccelerationActivated
        {
            get => flags["ORI_ACC"];
            set => flags["ORI_ACC"] = value;
        }

        public bool CartesianJerkActivated
        {
            get => flags["CART_JERK"];
            set => flags["CART_JERK"] = value;
        }

        public bool OrientationJerkActivated
        {
            get => flags["ORI_JERK"];
            set => flags["ORI_JERK"] = value;
        }

        public bool RobotAxesAccelerationActivated
        {
            get => flags["ROB_ACC"];
            set => flags["ROB_ACC"] = value;
        }

        public bool RobotAxesJerkActivated
        {
            get => flags["ROB_JERK"];
            set => flags["ROB_JERK"] = value;
        }

        public bool ExternalAxesAccelerationActivated
        {
            get => flags["EXT_ACC"];
            set => flags["EXT_ACC"] = value;
        }

        public bool ExternalAxesJerkActivated
        {
            get => flags["EXT_JERK"];
            set => flags["EXT_JERK"] = value;
        }

        /// <summary>
        /// The same nine keys as in the constructors, so a destination with all nine components
        /// receives the complete state.
        /// </summary>
        public void AssignTo(IStructure destination)
        {
            AssignValueToStructure(destination, "ORI_VEL");
            AssignValueToStructure(destination, "CART_ACC");
            AssignValueToStructure(destination, "ORI_ACC");
            AssignValueToStructure(destination, "CART_JERK");
            AssignValueToStructure(destination, "ORI_JERK");
            AssignValueToStructure(destination, "ROB_ACC");
            AssignValueToStructure(destination, "ROB_JERK");
            AssignValueToStructure(destination, "EXT_ACC");
            AssignValueToStructure(destination, "EXT_JERK");
        }

        public override string ToString()
        {
            // Each entry prints as its key followed by the literal from ToEnumLiteral, giving text
            // such as "{ ORI_VEL #OFF, CART_ACC #ON, ... }".
            return "{ " + string.Join(", ", flags.Select(p => p.Key + " " + ToEnumLiteral(p.Value))) + " }";
        }

        /// <summary>
        /// The explicit interface member hands back the strongly typed Clone below, boxed as
        /// object.
        /// </summary>
        object ICloneable.Clone() => Clone();

        /// <summary>
        /// The new instance gets its own dictionary from the parameterless constructor, and the
        /// nine values are copied in through the setters. Later changes to either object do not
        /// affect the other.
        /// </summary>
        public SplineVelocityRestrictions Clone() =>
            new SplineVelocityRestrictions()
            {
                OrientationVelocityActivated = this.OrientationVelocityActivated,
                CartesianAccelerationActivated = this.CartesianAccelerationActivated,
                OrientationAccelerationActivated = this.OrientationAccelerationActivated,
                CartesianJerkActivated = this.CartesianJerkActivated,
                OrientationJerkActivated = this.OrientationJerkActivated,
                RobotAxesAccelerationActivated = this.RobotAxesAccelerationActivated,
                RobotAxesJerkActivated = this.RobotAxesJerkActivated,
                ExternalAxesAccelerationActivated = this.ExternalAxesAccelerationActivated,
                ExternalAxesJerkActivated = this.ExternalAxesJerkActivated
            };

        private readonly Dictionary<string, bool> flags;

        /// <summary>
        /// Produces the KRL literal form with a leading '#', used by ToString and open to other
        /// code in the assembly.
        /// </summary>
        internal static string ToEnumLiteral(bool v)
        {
            if (!v)
                return "#OFF";

            return "#ON";
        }
    }
}
