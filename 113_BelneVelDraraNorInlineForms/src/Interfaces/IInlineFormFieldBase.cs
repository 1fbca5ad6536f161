namespace BelneVel.DraraNor.InlineForms.Interfaces
{
    using BelneVel.Common.Technology.InlineFormGeneration;

    /// <summary>
    /// Base interface for inline form fields.
    /// </summary>
    public interface IInlineFormFieldBase
    {
        /// <summary>
        /// Gets the inline form string.
        /// </summary>
        string InlineFormString { get; }

        /// <summary>
        /// Gets the parameter string.
        /// </summary>
        string ParameterString { get; }

        /// <summary>
        /// Gets the unit.
        /// </summary>
        string Unit { get; }

        /// <summary>
        /// Gets the field.
        /// </summary>
        ChildBase Field { get; }

        /// <summary>
        /// Sets an inline form parameter.
        /// </summary>
        void SetInlineFormParameter();

        /// <summary>
        /// Saves the parameter.
        /// </summary>
        void SaveParameter();

        /// <summary>
        /// Gets the param key.
        /// </summary>
        string ParamKey { get; }

        /// <summary>
        /// Gets a value indicating whether this field is changed.
        /// </summary>
        bool IsChanged { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IInlineFormFieldBase"/> is enabled.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the disabled help text key.
        /// </summary>
        string DisabledHelpTextKey { get; set; }

        /// <summary>
        /// Changes the visibility.
        /// </summary>
        /// <param name="visible">if set to <c>true</c> [visible].</param>
        void ChangeVisibility(bool visible);
    }
}
