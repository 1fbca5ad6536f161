using System;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Specifies a KRL type name for a model property that is a <see cref="KrlTypedStruct"/>.
    /// </summary>
    public class KrlTypeNameAttribute : Attribute
    {
        /// <summary>Initializes a new instance of the <see cref="KrlTypeNameAttribute"/> class.</summary>
        /// <param name="name">The KRL type name.</param>
        public KrlTypeNameAttribute(string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        /// <summary>Gets the KRL type name.</summary>
        /// <value>The KRL type name.</value>
        public string Name { get; }

        /// <summary>
        /// Optional; it is not set by the constructor and may stay null.
        /// </summary>
        public string Declaration { get; set; }
    }
}
