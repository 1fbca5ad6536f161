using System;
using BelneVel.Atoms.Device;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.OptionHandling
{
    /// <summary>
    /// Exception to occur when rebuilding option package causes cyclic references
    /// </summary>
    public class CyclicReferenceException : InvalidOperationException
    {
        /// <summary>
        /// Creates a new instance of <see cref="CyclicReferenceException"/>.
        /// </summary>
        /// <param name="parent">reference providing the child option</param>
        /// <param name="child">referenced option</param>
        public CyclicReferenceException([NotNull] IOptionDescription parent, [NotNull] IOptionDescription child)
            : base("Cyclic dependencies found while processing an option package")
        {
            // The base message is set before these checks, but a null argument still throws
            // ArgumentNullException and no CyclicReferenceException is created.
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            if (child == null)
            {
                throw new ArgumentNullException("child");
            }
            Parent = parent;
            Child = child;
        }

        /// <summary>
        /// reference already providing child option
        /// </summary>
        public IOptionDescription Parent { get; }

        /// <summary>
        /// referenced option
        /// </summary>
        public IOptionDescription Child { get; }
    }
}
