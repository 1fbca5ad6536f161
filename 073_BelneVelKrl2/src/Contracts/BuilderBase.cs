/*
 * A base for builders that produce a KRL node from a template. A derived builder first calls
 * SetTemplate with an existing node, or CreateTemplate for a blank one. Build then asks the
 * resulting BuilderTarget for a fresh TImplementation and passes it to the derived Configure,
 * whose return value is the result.
 */
using System;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    internal abstract class BuilderBase<TInterface, TImplementation>

        where TInterface : class, IKrlNode
        where TImplementation : KrlElement, new()
    {
        #region Properties

        protected BuilderTarget<TInterface, TImplementation> BuilderTarget { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Without a prior SetTemplate or CreateTemplate there is no target, and Build throws
        /// InvalidOperationException.
        /// </summary>
        public TInterface Build()
        {
            if (this.BuilderTarget == null)
            {
                throw new InvalidOperationException("SetTemplate must be called first.");
            }

            var declaration = this.BuilderTarget.CreateObject();
            return this.Configure(declaration);
        }

        public abstract TInterface Configure(TImplementation template);

        #endregion

        #region Methods

        protected void SetTemplate(TInterface template)
        {
            this.BuilderTarget = new BuilderTarget<TInterface, TImplementation>(template);
        }

        protected void CreateTemplate()
        {
            this.BuilderTarget = new BuilderTarget<TInterface, TImplementation>();
        }

        #endregion
    }
}
