using System;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Marks a struct property or an enum value as a KRL component with its KRL name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class KrlComponentAttribute : Attribute
    {
        /// <summary>Initializes a new instance of the <see cref="KrlComponentAttribute"/> class.</summary>
        /// <param name="name">The KRL component name.</param>
        public KrlComponentAttribute(string name)
        {
            Name = name;
        }

        /// <summary>Gets the KRL component name.</summary>
        public string Name { get; }

        /// <summary>Gets or sets the position of the component in the KRL struct.</summary>
        public int Order { get; set; }

        /// <summary>Gets or sets the KRL type of the component, when it is not the property type.</summary>
        public Type Type { get; set; }
    }
}
