/*
 * Represents a KRL structure with a tool name, a frame and an interpolation mode, whose layout is
 * given by the type-name attribute's declaration. Instances are built either from an already
 * parsed aggregate or from aggregate source text, which is parsed first and then sent down the
 * same aggregate path. Each property setter routes its change through ChangeComponent.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    [KrlTypeName("TOOL_OBJECT_T", Declaration = "STRUC TOOL_OBJECT_T CHAR Name[24],FRAME Data,IPO_M_T Type")]
    public class KrlToolObject : KrlTypedStruct, IKrlToolObject
    {
        KrlFrame data = null;
        string name = null;
        /// <summary>
        /// Nullable, so the Type component can stay unset; all three fields start null until
        /// assigned or initialized.
        /// </summary>
        KrlIpoM? type = null;

        /// <summary>
        /// Orders 1 to 3 follow the field sequence in the Declaration string: Name, Data, Type.
        /// </summary>
        [KrlComponent("Name", Order=1)]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.ChangeComponent(ref this.name, value);
            }
        }

        [KrlComponent("Data", Order=2)]
        public KrlFrame Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.ChangeComponent(ref this.data, value);
            }
        }

        [KrlComponent("Type", Order=3)]
        public KrlIpoM? Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.ChangeComponent(ref this.type, value);
            }
        }

        public static KrlToolObject FromAggregate(IKrlAggregate aggregate)
        {
            if (aggregate == null)
            {
                throw new ArgumentNullException("aggregate");
            }

            // The new instance starts with every component null before InitializeFrom copies
            // values in from the aggregate.
            KrlToolObject result = new KrlToolObject();
            result.InitializeFrom(aggregate);
            return result;
        }

        public static KrlToolObject FromString(string aggregateCode)
        {
            if (aggregateCode == null)
            {
                throw new ArgumentNullException("aggregateCode");
            }

            // Parsing into an aggregate and then calling FromAggregate means text input and
            // aggregate input share one initialization routine.
            IKrlAggregate aggregate = Statements.FromString<IKrlAggregate>(aggregateCode);
            return FromAggregate(aggregate);
        }
    }
}
