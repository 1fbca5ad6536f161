/*
 * Models the KRL LOAD_OBJECT_T structure, pairing a name with a nested KrlLoad and nullable enum
 * values for the mode and result. As in KrlLoad, the string factory parses text into an aggregate
 * and reuses FromAggregate, which fills a fresh instance through InitializeFrom.
 */
using System;

namespace BelneVel.Krl2.DataModel
{
    [KrlTypeName("LOAD_OBJECT_T", Declaration = "STRUC LOAD_OBJECT_T CHAR Name[24],LOAD Data,LDD_MODE_T Type,LDD_RESULT_T Result")]
	public class KrlLoadObject : KrlTypedStruct, IKrlLoadObject
    {
        private string name;
        private KrlLoad data;
        /// <summary>
        /// Nullable enums let Type and Result hold no value, separate from any defined enum member.
        /// </summary>
        private KrlLddMode? type;
        private KrlLddResult? result;

        #region Components
        /// <summary>
        /// Order here starts at 1, whereas KrlHDat numbers from 0; both follow the sequence of the
        /// Declaration string.
        /// </summary>
        [KrlComponent("Name", Order = 1)]
        public string Name
        {
            get => name;
            set => ChangeComponent(ref name, value);
        }

        [KrlComponent("Data", Order = 2)]
        public KrlLoad Data
        {
            get => data;
            set => ChangeComponent(ref data, value);
        }

        [KrlComponent("Type", Order = 3)]
        public KrlLddMode? Type
        {
            get => type;
            set => ChangeComponent(ref type, value);
        }

        [KrlComponent("Result", Order = 4)]
        public KrlLddResult? Result
        {
            get => result;
            set => ChangeComponent(ref result, value);
        }
        #endregion

        public static KrlLoadObject FromAggregate(Krl2.Contracts.IKrlAggregate aggregate)
        {
            if (aggregate == null)
            {
                throw new ArgumentNullException(nameof(aggregate));
            }

            var result = new KrlLoadObject();
            result.InitializeFrom(aggregate);

            return result;
        }

        public static KrlLoadObject FromString(string aggregateCode)
        {
            if (aggregateCode == null)
            {
                throw new ArgumentNullException(nameof(aggregateCode));
            }

            // A null parse result reaches FromAggregate and is reported there as a null aggregate.
            return FromAggregate(Statements.FromString<Krl2.Contracts.IKrlAggregate>(aggregateCode));
        }
	}
}
