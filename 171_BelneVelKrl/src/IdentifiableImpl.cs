using System.Collections.Generic;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl
{
    /// <summary>
    /// Class that is applied to every unit that holds an id.
    /// </summary>
    public abstract class IdentifiableImpl : IIdentifiable
    {
        #region Constructors (2)

        protected IdentifiableImpl(Id id)
        {
            Id = id;
        }
        #endregion Constructors

        #region Properties (1)

        /// <summary>
        /// The identifier.
        /// </summary>
        public Id Id { get; set; }

        #endregion Properties

        #region Methods (3)

        // Public Methods (3) 

        /// <summary>
        /// Sets the <see cref="Id"/>.
        /// </summary>
        /// <param name="id"></param>
        public void AddId(Id id)
        {
            Id = id;
        }

        /// <summary>
        /// Gets the <see cref="Id"/>.
        /// </summary>
        /// <returns></returns>
        public Id GetFirstId()
        {
            return Id;
        }

        /// <summary>
        /// Gets the <see cref="Id"/> as a list.
        /// </summary>
        /// <returns></returns>
        public IList<Id> GetIds()
        {
            // Returns a new one-element list, so changes to it do not reach Id.
            return new List<Id> { Id };
        }

        #endregion Methods
    }
}
