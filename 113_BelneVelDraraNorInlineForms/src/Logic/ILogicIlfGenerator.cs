namespace BelneVel.DraraNor.InlineForms.Logic
{
    using System.Collections.Generic;
    using BelneVel.Common.Technology.InlineFormGeneration;
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.DraraNor.InlineForms.Configuration.Logic;
    using BelneVel.DraraNor.InlineForms.Interfaces;

    /// <summary>
    /// The interface for the logicinlineformgenerator.
    /// </summary>
    public interface ILogicIlfGenerator
    {
        #region string GetExpressionCode(LogicFieldList logicFieldList)

        /// <summary>
        /// Gets the expression code.
        /// </summary>
        /// <param name="logicFieldList">The expression code.</param>
        /// <returns>the result</returns>
        string GetExpressionCode(LogicFieldList logicFieldList);
        #endregion

        #region InlineFormGenerator Generator { get; }

        /// <summary>
        /// Gets the InlineFormGenerator.
        /// </summary>
        InlineFormGenerator Generator { get; }
        #endregion

        #region LogicFieldList FieldList { get; set; }

        /// <summary>
        /// Gets or sets the logic field list.
        /// </summary>
        LogicFieldList FieldList { get; set; }
        #endregion

        #region GlobalCache GlobalCache { get; set; }
        /// <summary>
        /// Gets or sets the global cache.
        /// </summary>
        GlobalCache GlobalCache { get; set; }
        #endregion

        #region ILogicBase LogicBase { get; set; }
        /// <summary>
        /// Gets or sets the base class of logic.
        /// </summary>
        ILogicBase LogicBase { get; set; }
        #endregion

        #region LogicTypes LogicType { get; set; }

        /// <summary>
        /// Gets or sets the logictype.
        /// </summary>
        LogicTypes LogicType { get; set; }
        #endregion

        #region IInlineFormLogicField CurrentLogicField { get; set; }

        /// <summary>
        /// Gets or sets the current inline form field which is frome the base type of logic field.
        /// </summary>
        IInlineFormLogicField CurrentLogicField { get; set; }
        #endregion

        #region ILogicIlfFieldBaseAccessor IlfFieldBaseAccessor { get; set; }

        /// <summary>
        /// Gets or sets the accessor for the base of the logic field base.
        /// </summary>
        ILogicIlfFieldBaseAccessor IlfFieldBaseAccessor { get; set; }
        #endregion

        #region bool ErrorInCreationFromParams { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether error in creation the logic class from params.
        /// </summary>
        bool ErrorInCreationFromParams { get; set; }
        #endregion

        #region string GetFoldString(string variant, string attribKey = "SE", string commandName = "VW_SPS")

        /// <summary>
        /// Gets the fold string.
        /// </summary>
        /// <param name="variant">The variant.</param>
        /// <param name="attribKey">The attribute key.</param>
        /// <param name="commandName">The command name.</param>
        /// <returns>The fold string</returns>
        string GetFoldString(string variant, string attribKey = "SE", string commandName = "VW_SPS");
        #endregion

        #region int GetFieldListIndex(IInlineFormLogicField field)
        /// <summary>
        /// Gets the field list index of a logic field.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns>List index</returns>
        int GetFieldListIndex(IInlineFormLogicField field);
        #endregion

        #region LogicFieldList CreateInlineForm()

        /// <summary>
        /// Creates the inline form.
        /// </summary>
        /// <returns>The form field list</returns>
        LogicFieldList CreateInlineForm();
        #endregion

        #region LogicFieldList CreateIlfFromParsedExpression(string expression, LogicTypes logicType)

		/// <summary>
		/// Creates the inline form from parsed expression.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <param name="logicType">Type of the logic.</param>
		/// <returns>The form field list</returns>
		LogicFieldList CreateIlfFromParsedExpression(string expression, LogicTypes logicType);
        #endregion

        #region void ActivateFieldsAfterCreate(bool activebuild, LogicFieldList list)

        /// <summary>
        /// Activates the fields after create.
        /// </summary>
        /// <param name="activebuild">if set to <c>true</c> [activebuild].</param>
        /// <param name="list">The list.</param>
        void ActivateFieldsAfterCreate(bool activebuild, LogicFieldList list);
        #endregion

        #region void InsertSetWithFieldBuild(IInlineFormLogicField source)
        /// <summary>
        /// Inserts the set with field build.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="fieldBuild">The field build.</param>
        /// <returns>Indicates wether the set is inserted or not</returns>
        bool InsertSet(IInlineFormLogicField source, bool fieldBuild = true);
        #endregion

        #region void OnChangedValue(IInlineFormLogicField source)

        /// <summary>
        /// Called when [changed value].
        /// </summary>
        /// <param name="source">The source.</param>
        void OnChangedValue(IInlineFormLogicField source);
        #endregion

        #region void OnChangedValueList()

        /// <summary>
        /// Called when [changed value].
        /// </summary>
        void OnChangedValueList();
        #endregion

        #region void RemoveSetWithFieldBuild(IInlineFormLogicField source)
        /// <summary>
        /// Removes the set with field build.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="fieldBuild">The field build.</param>
        /// <returns>Indicates wether the set is removed or not</returns>
        bool RemoveSet(IInlineFormLogicField source, bool fieldBuild = true);
        #endregion

        #region bool CheckBracketAlignment(LogicFieldList logicFieldList)

        /// <summary>
        /// Checks the bracket alignment.
        /// </summary>
        /// <param name="logicFieldList">The logic field list.</param>
        /// <returns>If brackets missing</returns>
        bool CheckBracketAlignment(LogicFieldList logicFieldList);
        #endregion

        #region Dictionary<string, bool> GetSetVisibilities(LogicFieldList logicFieldList)

		/// <summary>
		/// Gets the set visibilities.
		/// </summary>
		/// <param name="logicFieldList">The logic field list.</param>
		/// <returns>visibilities</returns>
		Dictionary<string, bool> GetSetVisibilities(LogicFieldList logicFieldList);
        #endregion

        #region void SetVisibilityOfTheInlineformSets(LogicFieldList list)
        /// <summary>
        /// Sets the visibility of sets depending on group visibilities
        /// </summary>
        /// <param name="list">The logic field list</param>
        void SetVisibilityOfTheInlineformSets(LogicFieldList list);
        #endregion
    }
}
