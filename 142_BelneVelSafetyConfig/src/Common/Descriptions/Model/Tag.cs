using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    /// The device tag.
    /// </summary>
    [ExcludeFromAutomaticTest]
    public class Tag
    {
        /// <summary>
        /// The name of the tag.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// The type name of the tag
        /// </summary>
        private readonly string typeName;

        /// <summary>
        /// The value of the tag.
        /// </summary>
        private readonly string value;

        /// <summary>
        /// Initializes a new instance of the <see cref="Tag"/> class.
        /// </summary>
        /// <param name="type">The type of the tag.</param>
        /// <param name="value">The value of the tag.</param>
        /// <param name="name">The name of the tag.</param>
        internal Tag(string type, string value, string name)
        {
            // The argument order is type, value, name, which differs from the field order. None of
            // the values is checked, so any of them may be null.
            this.typeName = type;
            this.value = value;
            this.name = name;
        }

        /// <summary>
        /// Gets the name of tag.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Gets the type name of the tag.
        /// </summary>
        public string TypeName
        {
            get
            {
                return this.typeName;
            } 
        }

        /// <summary>
        /// Gets the value of the tag.
        /// </summary>
        public string Value
        {
            get
            {
                return this.value;
            }
        }
    }
}
