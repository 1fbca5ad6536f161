using System.Collections.Generic;
using System.Collections.ObjectModel;
using LANDALIA_SDIOParamLib;
using System;

namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    ///     The Group class represents a parameter group in a SAFEGRID safety device description.
    /// </summary>
    public class Group : DescriptionElement
    {
        private readonly string description;
        private readonly SDIODEVICE_GROUP groupStruct;
        private readonly string id;
        private ReadOnlyCollection<Parameter> paramList;

        /// <summary>
        /// Leaves Id and Description null; only the second constructor sets them.
        /// </summary>
        internal Group(SDIODEVICE_GROUP groupStruct)
        {
            this.groupStruct = groupStruct;
        }

        internal Group(SDIODEVICE_GROUP groupStruct, string id, string description)
            : this(groupStruct)
        {
            this.id = id;
            this.description = description;
        }

        /// <summary>
        ///     Gets the description of the group.
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        ///     Gets the underlying SDIO struct for this Group object.
        /// </summary>
        public SDIODEVICE_GROUP GroupStruct
        {
            get { return groupStruct; }
        }

        /// <summary>
        ///     Gets the id of the group.
        /// </summary>
        public string Id
        {
            get { return id; }
        }

        /// <summary>
        ///     Gets a list of all parameters in this parameter group.
        /// </summary>
        public ReadOnlyCollection<Parameter> Parameters
        {
            // Null until SetParameters has been called.
            get { return paramList; }
        }

        /// <summary>
        ///     Gets a string that represents the current Group object.
        /// </summary>
        /// <returns>String representation of the Group object.</returns>
        public override string ToString()
        {
            // Example: "Inputs  :  BelneVel.SafetyConfig.Common.Descriptions.Model.Group", with two
            // spaces on each side of the colon; a null Id prints as empty.
            return string.Format("{0}  :  {1}", Id, GetType());
        }

        internal void SetParameters(IList<Parameter> parameters)
        {
            // ReadOnlyCollection wraps the passed list without copying it, so later changes to
            // that list show through Parameters.
            paramList = new ReadOnlyCollection<Parameter>(parameters);
        }
    }
}
