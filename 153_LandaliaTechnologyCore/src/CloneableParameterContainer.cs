namespace Landalia.TechnologyCore
{
    using System;
    using System.Collections.Generic;
    using InlineForms;

    /// <summary>
    /// A <see cref="ParameterContainer"/> containing parameters that can be cloned by <see cref="ICloneable.Clone"/>.
    /// <para> Use this class as a base class for technology parameters that must be cloned, e.g inline forms.</para>
    /// </summary>
    /// <typeparam name="T">The type of the instance to clone.</typeparam>
    /// <seealso cref="ParameterContainer"/>
    /// <seealso cref="ICloneable"/>
    public abstract class CloneableParameterContainer<T> : ParameterContainer, ICloneable
    where T : ParameterContainer, ICloneable, new()
    {
        /// <inheritdoc />
        /// <remarks>
        /// <para>
        /// Calls <c>ParameterContainerExtensions.InitializeWith</c> passing an instance of <see cref="System.Activator.CreateInstance{T}"/> as the instance to
        /// initialize.
        /// </para>
        /// <para>Override this method to improve performance when cloning.</para></remarks>
        public virtual object Clone()
        {
            // The new instance first gets its own default parameters from its parameterless
            // constructor, and InitializeWith then copies this container's state onto it; T must
            // therefore have a public parameterless constructor.
            return Activator.CreateInstance<T>().InitializeWith(this);
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="CloneableParameterContainer{T}"/> class.
        /// </summary>
        protected CloneableParameterContainer() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CloneableParameterContainer{T}"/> class.
        /// </summary>
        /// <param name="parameters">The parameters the container contains.</param>
        protected CloneableParameterContainer(IDictionary<string, ICommandParameter> parameters)
        : base(parameters) { }

        /// <summary>
        /// Initializes a new instance of a <see cref="CloneableParameterContainer{T}"/> class.
        /// </summary>
        /// <param name="parameters">The parameters the container contains.</param>
        /// <param name="enableRaisingEvents">
        /// Indicates whether the raising of the "ParameterChanged" event should be enabled or not.
        /// </param>
        protected CloneableParameterContainer(IDictionary<string, ICommandParameter> parameters, bool enableRaisingEvents)
        : base(parameters, enableRaisingEvents) { }
    }
}
