namespace BelneVel.DraraNor.InlineForms.Interfaces
{
    using System;
    using BelneVel.Common.Technology.InlineFormGeneration;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.DraraNor.InlineForms.Configuration.Logic;
    using BelneVel.DraraNor.InlineForms.Logic;

    /// <summary>
    /// Base Interface for all LogicFields.
    /// </summary>
    public interface IInlineFormLogicField
    {
        #region Properties

        /// <summary>
        /// Gets or sets the configuration.
        /// </summary>
        LogicIlfConfigurationLogicInlineFormSetGroupField Config { get; set; }

        /// <summary>
        /// Gets the type of the field.
        /// </summary>
        LogicFieldType FieldType { get; }

        /// <summary>
        /// Gets the fold string.
        /// </summary>
        string GetFoldString { get; }

        /// <summary>
        /// Gets or sets the global cache key.
        /// </summary>
        string GlobalCacheKey { get; set; }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        string Key { get; set; }

        /// <summary>
        /// Gets the group.
        /// </summary>
        LogicGroup Group { get; }

        /// <summary>
        /// Gets the inline form field base.
        /// </summary>
        ChildBase InlineFormFieldBase { get; }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        int MaxValue { get; set; }

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        int MinValue { get; set; }

        /// <summary>
        /// Gets or sets the repeatset id.
        /// </summary>
        Guid RepeatSetId { get; set; }

        /// <summary>
        /// Gets or sets the repeatset key.
        /// </summary>
        string RepeatSetKey { get; set; }

        /// <summary>
        ///  Gets or sets the value.
        /// </summary>
        string Value { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to formatwith space before.
        /// </summary>
        bool FormatWithSpaceBefore { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this field will focused on start inlineform.
        /// </summary>
        bool FocusedOnStart { get; set; }

        /// <summary>
        /// Gets the index of the field in the IlfCmd
        /// </summary>
        string InLineFormIndex { get; }

        /// <summary>
        /// Gets or sets the visibility values.
        /// </summary>
        string VisibilityValues { get; set; }

        /// <summary>
        /// Gets or sets the visibility values.
        /// </summary>
        string SetVisibility { get; set; }

        /// <summary>
        /// Gets or sets the visibility condition.
        /// </summary>
        LogicConditions VisibilityCondition { get; set; }

        /// <summary>
        /// Gets or sets the global cache.
        /// </summary>
        GlobalCache GlobalCache { get; set; }

        /// <summary>
        /// Gets or sets the generator.
        /// </summary>
        InlineFormGenerator IlfGenerator { get; set; }

        /// <summary>
        /// Gets the inline form group.
        /// </summary>
        InlineFormGroup IlfGroup { get; }

        /// <summary>
        /// Gets or sets a value indicating whether logicfield is visible.
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets the parent generator.
        /// </summary>
        LogicIlfgenerator Parent { get; set; }

        /// <summary>
        /// Gets or sets the name of the soft key bar.
        /// </summary>
        string SoftKeyBar { get; set; }
        #endregion

        #region Events

        /// <summary>
        /// Called when the value is changed
        /// </summary>
        event EventHandler ValueChangedEvent;
        #endregion

        #region Methods

        /// <summary>
        /// Evaluates the conditions and cases.
        /// </summary>
        void ConditionEvaluate();

        /// <summary>
        /// Saves the value of the logicfield to the global cache.
        /// </summary>
        void SaveValueToCache();

        /// <summary>
        /// Checks the trigger and creates the field if necessary.
        /// </summary>
        /// <returns>whether the set is still available or not</returns>
        bool TriggerFieldBuild();

        /// <summary>
        /// Sets the start init value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Indicates whether the value is accepted or not</returns>
        bool SetInitValue(string value);

        /// <summary>
        /// Checks and sets the situation dependent logicfields.
        /// </summary>
        /// <param name="value">The value from expression.</param>
        /// <returns>Indicates whether the value is accepted or not</returns>
        LogicFieldSetValue CheckAndSetInitValue(string value);

        /// <summary>
        /// Checks the visibility of set.
        /// </summary>
        /// <param name="setVisibilities">The set visibilities.</param>
        void CheckVisibilityOfSet(System.Collections.Generic.Dictionary<string, bool> setVisibilities);
        #endregion
    }
}
