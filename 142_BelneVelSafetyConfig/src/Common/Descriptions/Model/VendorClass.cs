using BelneVel.CoreUtil.Attributes;
using System.Globalization;

namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    /// Represents the information about the vendor.
    /// </summary>
    [ExcludeFromAutomaticTest]
    public class VendorClass
    {
        /// <summary>
        /// Safeguard field for the Name property.
        /// </summary>
        private string name;

        /// <summary>
        /// Initializes a new instance of the VendorClass class.
        /// </summary>
        /// <param name="id">The id.</param>
        internal VendorClass(uint id)
        {
            this.Id = id;
            // Comment starts as an empty string rather than null.
            this.Comment = string.Empty;
        }

        /// <summary>
        /// Gets additional information about the vendor.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        public string Comment { get; internal set; }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public uint Id { get; private set; }

        /// <summary>
        /// Gets the name of the vendor.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                // Null and empty names are treated alike. With no name set, the ID is shown in
                // invariant-culture decimal, so ID 42 gives "42".
                if (string.IsNullOrEmpty(this.name))
                {
                    return this.Id.ToString(CultureInfo.InvariantCulture);
                }

                return this.name;
            }

            internal set
            {
                this.name = value;
            }
        }
    }
}
