/*
 * Models the KRL HDAT structure as eight nullable real components, each tied by attribute to a KRL
 * component name and an order index. Every setter passes its backing field by reference to
 * ChangeComponent from KrlTypedStruct instead of assigning it directly. Both factories create an
 * empty instance and fill it through a base InitializeFrom overload, one for a parsed aggregate
 * and one for KRL source text.
 */
using System;

namespace BelneVel.Krl2.DataModel
{
    [KrlTypeName("HDAT", Declaration = "STRUC HDAT REAL HT_START,HT_DEST,APO_START,APO_DEST,ACC_START,ACC_DEST,VEL_START,VEL_DEST")]
	public class KrlHDat : KrlTypedStruct, IKrlHDat
    {
        /// <summary>
        /// Nullable, so a component can hold no value at all, which is distinct from an explicit
        /// 0.0.
        /// </summary>
        private double? accelerationStart;
        private double? accelerationTarget;
        private double? approximationStart;
        private double? approximationTarget;
        private double? heightStart;
        private double? heightTarget;
        private double? velocityStart;
        private double? velocityTarget;

        /// <summary>
        /// Order values follow the Declaration string, with HT_START as 0 and VEL_DEST as 7, not
        /// the order the properties appear in this class; keep them in step with that string when
        /// editing.
        /// </summary>
        [KrlComponent("ACC_START", Order = 4)]
        public double? AccelerationStart
        {
            get => accelerationStart;
            set => ChangeComponent(ref accelerationStart, value);
        }

        [KrlComponent("ACC_DEST", Order = 5)]
        public double? AccelerationTarget
        {
            get => accelerationTarget;
            set => ChangeComponent(ref accelerationTarget, value);
        }

        [KrlComponent("APO_START", Order = 2)]
        public double? ApproximationStart
        {
            get => approximationStart;
            set => ChangeComponent(ref approximationStart, value);
        }

        [KrlComponent("APO_DEST", Order = 3)]
        public double? ApproximationTarget
        {
            get => approximationTarget;
            set => ChangeComponent(ref approximationTarget, value);
        }

        [KrlComponent("HT_START", Order = 0)]
        public double? HeightStart
        {
            get => heightStart;
            set => ChangeComponent(ref heightStart, value);
        }

        [KrlComponent("HT_DEST", Order = 1)]
        public double? HeightTarget
        {
            get => heightTarget;
            set => ChangeComponent(ref heightTarget, value);
        }

        [KrlComponent("VEL_START", Order = 6)]
        public double? VelocityStart
        {
            get => velocityStart;
            set => ChangeComponent(ref velocityStart, value);
        }

        [KrlComponent("VEL_DEST", Order = 7)]
        public double? VelocityTarget
        {
            get => velocityTarget;
            set => ChangeComponent(ref velocityTarget, value);
        }

        /// <summary>
        /// A null aggregate is rejected before any instance is created.
        /// </summary>
        public static KrlHDat FromAggregate(Krl2.Contracts.IKrlAggregate aggregate)
        {
            if (aggregate == null)
            {
                throw new ArgumentNullException(nameof(aggregate));
            }

            var result = new KrlHDat();
            result.InitializeFrom(aggregate);
            return result;
        }

        /// <summary>
        /// Unlike KrlLoad and KrlLoadObject, this passes the raw text to the string overload of
        /// InitializeFrom rather than parsing it into an aggregate first.
        /// </summary>
        public static KrlHDat FromString(string aggregateCode)
        {
            if (aggregateCode == null)
            {
                throw new ArgumentNullException(nameof(aggregateCode));
            }

            var result = new KrlHDat();
            result.InitializeFrom(aggregateCode);
            return result;
        }
	}
}
