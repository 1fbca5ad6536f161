using System;

namespace BelneVel.CodeGeneration.Text
{
    /// <summary>
    /// Meta-data attribute used to mark a file to be instantiated by the <see cref="ITextGenerator" />.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class TemplateInstanceAttribute : Attribute
    {
        /// <summary>
        /// Not checked for null; whatever name is given is passed on as the name of the instance
        /// variable.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// Creates a new <see cref="TemplateInstanceAttribute" />.
        /// </summary>
        /// <param name="name">Passed to the instantiation as the name of the variable.</param>
        public TemplateInstanceAttribute(string name)
        {
            // Stored unchanged: no trimming and no null check.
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
