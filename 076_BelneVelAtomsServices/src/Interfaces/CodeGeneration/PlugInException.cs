using System;

namespace BelneVel.AtomsServices.Interfaces.CodeGeneration
{
    /// <summary>
    ///     This exception is raised by CodeGenerationHelper provided by framework to wrap any exeptions coming from the functional plug in code
    /// </summary>
    public class PlugInException : Exception
    {
        #region Constructors

        /// <summary>
        ///     Creates new instance of <see cref="PlugInException"/>
        /// </summary>
        /// <param name="name">Name of the plug in</param>
        /// <param name="innerException">exception thrown by plug in code</param>
        public PlugInException(string name, Exception innerException)
            : base(string.Format("Plugin '{0}' caused an exception", name), innerException)
        {
            // Name is kept apart from Message, which only carries it inside a formatted sentence,
            // so handlers can read the plug-in name without parsing text.
            Name = name;
        }

        #endregion

        /// <summary>
        ///     Name of the plug in
        /// </summary>
        public string Name { get; private set; }
    }
}
