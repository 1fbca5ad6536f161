/*
 * Models the KRL LOAD structure: a nullable mass M plus nested KrlFrame and KrlInertia components,
 * all written through ChangeComponent. Text input is parsed into an aggregate and then sent
 * through FromAggregate, so both factories share one initialization path.
 */
using System;

namespace BelneVel.Krl2.DataModel
{
    [KrlTypeName("LOAD", Declaration = "STRUC LOAD REAL M, FRAME CM, INERTIA J")]
	public class KrlLoad : KrlTypedStruct, DataTypes.IKrlLoad
	{
        private KrlFrame cm;
        private KrlInertia j;
        private double? m;

	    #region Components
        /// <summary>
        /// These components carry no Order, unlike those in KrlHDat and KrlLoadObject.
        /// </summary>
        [KrlComponent("M")]
        public double? M
        {
            get => m;
            set => ChangeComponent(ref m, value);
        }

        [KrlComponent("CM")]
        public KrlFrame CM
        {
            get => cm;
            set => ChangeComponent(ref cm, value);
        }

        [KrlComponent("J")]
        public KrlInertia J
        {
            get => j;
            set => ChangeComponent(ref j, value);
        }
        #endregion

        public static KrlLoad FromAggregate(Krl2.Contracts.IKrlAggregate aggregate)
        {
            if (aggregate == null)
            {
                throw new ArgumentNullException(nameof(aggregate));
            }

            var result = new KrlLoad();
            result.InitializeFrom(aggregate);

            return result;
        }

        public static KrlLoad FromString(string aggregateCode)
        {
            if (aggregateCode == null)
            {
                throw new ArgumentNullException(nameof(aggregateCode));
            }

            // If parsing yields null, FromAggregate throws ArgumentNullException naming aggregate,
            // not aggregateCode.
            return FromAggregate(Statements.FromString<Krl2.Contracts.IKrlAggregate>(aggregateCode));
        }
	}
}
