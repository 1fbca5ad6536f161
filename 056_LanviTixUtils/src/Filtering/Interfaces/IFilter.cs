namespace LanviTix.Utils.Filtering.Interfaces
{
    /// <summary>
    /// Interface for classes (filters) that verify that
    /// a given item fulfils specific criteria.
    /// This is a variation of the Specification Pattern
    /// mentioned by Eric Evans in the Domain Driven Design.
    /// </summary>
    /// <typeparam name="T">Type of the class whose instances will be verified by the filter.</typeparam>
    public interface IFilter<in T>
    {
        #region Public Methods

        /// <summary>
        /// Verifies, whether the item fulfils the conditions
        /// required by the logic in the filter.
        /// </summary>
        /// <param name="candidate">Item to be checked.</param>
        /// <returns>True if the item fulfils all conditions, false otherwise.</returns>
        bool IsSatisfiedBy(T candidate);

        #endregion Public Methods
    }
}
