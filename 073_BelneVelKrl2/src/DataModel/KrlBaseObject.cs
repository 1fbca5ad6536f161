using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// The class that models the BASE_OBJECT type in KRL.
    /// </summary>
    [KrlTypeName("BASE_OBJECT_T", Declaration = @"STRUC BASE_OBJECT_T CHAR Name[24],FRAME Data,IPO_M_T Type")]
    public class KrlBaseObject : KrlTypedStruct, IKrlBaseObject
    {
        /// <summary>
        /// Each backing field is written only through ChangeComponent, so that the base struct sees
        /// every change under the component name given in the KrlComponent attribute.
        /// </summary>
        private KrlFrame data;

        private string name;

        /// <summary>
        /// Nullable so that an aggregate without a Type component can leave the motion type unset.
        /// </summary>
        private KrlIpoM? type;

        /// <summary>
        /// Gets or sets the name of the base object.
        /// </summary>
        /// <value>The name.</value>
        [KrlComponent("Name", Order = 1)]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                // The name string passed here must match the KrlComponent name above, "Name", or
                // the change is reported under the wrong component.
                this.ChangeComponent(ref this.name, value, "Name");
            }
        }

        /// <summary>
        /// Gets or sets the absolute frame of the base object.
        /// </summary>
        /// <value>The absolute frame.</value>
        [KrlComponent("Data", Order = 2)]
        public KrlFrame Data
        {
            get
            {
                return this.data;
            }

            set
            {
                // The string "Data" must stay in step with the KrlComponent attribute on this
                // property.
                this.ChangeComponent(ref this.data, value, "Data");
            }
        }

        /// <summary>
        /// Gets or sets the class of the base object.
        /// </summary>
        [KrlComponent("Type", Order = 3)]
        public KrlIpoM? Type
        {
            get
            {
                return this.type;
            }

            set
            {
                // The string "Type" must stay in step with the KrlComponent attribute on this
                // property.
                this.ChangeComponent(ref this.type, value, "Type");
            }
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="KrlBaseObject" /> class
        /// with data from a KRL aggregate.
        /// </summary>
        /// <param name="aggregate">The KRL aggregate to initilaize the object from.</param>
        /// <returns>A new instance of the
        /// <see cref="KrlBaseObject" />class initialized with the passed in data.</returns>
        public static new KrlBaseObject FromAggregate(IKrlAggregate aggregate)
        {
            if (aggregate == null)
            {
                throw new ArgumentNullException("aggregate");
            }

            // The components are filled in after construction by InitializeFrom, so a new instance
            // starts with all three unset.
            var baseObject = new KrlBaseObject();
            baseObject.InitializeFrom(aggregate);
            return baseObject;
        }

        /// <summary>
        /// Parses a KRL aggregate and initializes a new instance of the
        /// <see cref="KrlBaseObject" /> class with it.
        /// </summary>
        /// <param name="aggregateCode">The aggregate code.</param>
        /// <returns>A new instance of the
        /// <see cref="KrlBaseObject" />class initialized with the passed in aggregate data.</returns>
        public static KrlBaseObject FromString(string aggregateCode)
        {
            if (aggregateCode == null)
            {
                throw new ArgumentNullException("aggregateCode");
            }

            // Text that does not parse as an aggregate is left to Statements.FromString to handle;
            // only null is rejected here.
            var aggregate = Statements.FromString<IKrlAggregate>(aggregateCode);
            return FromAggregate(aggregate);
        }
    }
}
