using System;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Names the class that implements a KRL data model interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public class ImplementationAttribute : Attribute
    {
        /// <summary>Initializes a new instance of the <see cref="ImplementationAttribute"/> class.</summary>
        /// <param name="type">The implementing class.</param>
        public ImplementationAttribute(Type type)
        {
            Type = type;
        }

        /// <summary>Gets the implementing class.</summary>
        public Type Type { get; }
    }
}
