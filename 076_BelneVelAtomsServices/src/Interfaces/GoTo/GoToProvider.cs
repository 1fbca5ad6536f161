using System;
using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces.GoTo
{
    public abstract class GotoProvider : IGotoProvider
    {

        #region Public Properties

        public virtual String Name
        {
            // The type name is computed once on first read and cached; derived classes may
            // override Name to supply their own.
            get { return name ?? (name = GetType().Name); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Jumps to the given target.
        /// </summary>
        /// <param name="jumpTarget"> The jump destination.</param>
        public abstract void Jump(IGotoTarget jumpTarget);

        /// <summary>
        /// Provides all possible go to targets for the current status.
        /// </summary>
        /// <returns>The possible go to targets.</returns>
        public abstract IEnumerable<IGotoTarget> Provide();

        /// <summary>
        /// Returns true by default, so every provider is treated as able to provide unless a
        /// derived class overrides this.
        /// </summary>
        public virtual Boolean CanProvide()
        {
            return true;
        }

        #endregion

        #region Private Fields

        private String name; 
        #endregion
    }
}
