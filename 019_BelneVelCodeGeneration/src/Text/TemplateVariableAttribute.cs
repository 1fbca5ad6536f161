using System;

namespace BelneVel.CodeGeneration.Text
{
    /// <summary>
    /// Meta-data attribute used to mark a class as a variable declaration used in instantiation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TemplateVariableAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple is true, so one class can declare several variables, each with its own
        /// name.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// Creates a new <see cref="TemplateVariableAttribute" />.
        /// </summary>
        /// <param name="name">Assigned to the instance created from the annotated class.</param>
        public TemplateVariableAttribute(string name)
        {
            // Stored unchanged; this attribute does not check names for duplicates.
            this.name = name;
        }

        /// <summary>
        /// Gets the name of the variable.
        /// </summary>
        public string Name
        {
            get { return name; }
        }
    }
}
