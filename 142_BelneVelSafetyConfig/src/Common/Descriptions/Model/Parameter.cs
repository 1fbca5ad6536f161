using System;
using LANDALIA_SDIOParamLib;

namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    ///     The Parameter class is an abstract class that represents a safety device parameter for a SAFEGRID safety device
    ///     description.
    /// </summary>
    public abstract class Parameter : DescriptionElement
    {
        private readonly SDIODEVICE_PARAM paramStruct;

        /// <summary>
        /// Every parameter must belong to a group; a null owner throws ArgumentNullException.
        /// </summary>
        internal Parameter(Group owner, SDIODEVICE_PARAM paramStruct)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            Owner = owner;
            this.paramStruct = paramStruct;
        }

        /// <summary>
        ///     Gets the bit offset of the parameter in the safety io image.
        /// </summary>
        public uint BitOffset
        {
            // Position in bits within the safety IO image, read straight from the struct.
            get { return paramStruct.ulBitOffset; }
        }

        /// <summary>
        ///     Gets the default value of the parameter.
        /// </summary>
        public abstract object DefaultValue { get; }

        /// <summary>
        ///     Gets the ID of the parameter.
        /// </summary>
        public string Id
        {
            // Comes from szUniqueID, while Name comes from szLabel, so the ID and the display
            // label are independent.
            get { return paramStruct.szUniqueID; }
        }

        /// <summary>
        ///     Gets the parameter name.
        /// </summary>
        public string Name
        {
            get { return paramStruct.szLabel; }
        }

        /// <summary>
        ///     Gets the group that the parameter belongs to.
        /// </summary>
        public Group Owner { get; private set; }

        /// <summary>
        ///     Gets the underlying SDIO struct for this Parameter object.
        /// </summary>
        public SDIODEVICE_PARAM ParameterStruct
        {
            get { return paramStruct; }
        }

        /// <summary>
        ///     Gets the unit of the parameter, if any.
        /// </summary>
        public string Unit
        {
            get { return paramStruct.szUnit; }
        }
    }
}
