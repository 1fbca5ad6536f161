namespace BelneVel.Krl2.Compare
{
    using System;

    /// <summary>
    /// Defines options for data comparisons
    /// </summary>
    public interface IComparerOptions
    {
        /// <summary>
        /// Gets or sets a value indicating whether to ignore comments.
        /// </summary>
        bool IgnoreComments { get; set; }

        /// <summary>
        /// Gets or sets the string comparison method.
        /// </summary>
        StringComparison StringComparison { get; set; }
    }
}
