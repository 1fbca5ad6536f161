namespace BelneVel.DraraNor.InlineForms.Interfaces
{
    using System;
    using BelneVel.Common.Technology.InlineFormGeneration;

    /// <summary>
    /// An interface for inline form fields which must keep track of their value.
    /// </summary>
    /// <typeparam name="T">The C# datatype this kfd field represents.</typeparam>
    public interface IInlineFormField<T>
    {
        #region OnChanged

        /// <summary>
        /// Gets a delegate that is called whenever the field is changed.
        /// </summary>
        Action<ChildBase, T, T> OnChanged { get; }
        #endregion

        #region Value

        /// <summary>
        /// Gets or sets the value of this inline form field.
        /// </summary>
        T Value { get; set; }
        #endregion
    }
}
