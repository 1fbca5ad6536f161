/*
 * Declares work on inline forms: creating one for a component, either from technology and form
 * names or from a single identifier with an allowNull flag. Forms are filled from
 * initialization-value and variables providers, converted or copied between forms, and
 * synchronized with an ITechnologyStatement in a chosen InlineFormSynchronizationDirection.
 * Variable handling is reached through VariablesHandler.
 */
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.Programming.TechnologyCore.Statements;
using Landalia.TechnologyCore;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore
{
	public interface IInlineFormHandler
	{
		IInlineFormVariablesHandler VariablesHandler { get; }


		IInlineForm Create(ISimComponent component, string technologyName, string ilfName);

		IInlineForm Create(ISimComponent component, string inlineFormIdentifier, bool allowNull);


		void Initialize(IInlineForm inlineForm, IInlineFormInitializationValueProvider initializationValueProvider, IInlineFormVariablesProvider variablesProvider, bool createVariables);

		void Convert(IInlineForm sourceInlineForm, IInlineForm targetInlineForm, IInlineFormInitializationValueProvider initializationValueProvider, IInlineFormVariablesProvider variablesProvider, bool createVariables);

		/// <summary>
		/// Unlike Initialize and Convert, Copy takes no initialization value provider, only the
		/// variables provider.
		/// </summary>
		void Copy(IInlineForm sourceInlineForm, IInlineForm targetInlineForm, IInlineFormVariablesProvider variablesProvider, bool createVariables);


		void Synchronize(IInlineForm inlineForm, ITechnologyStatement statement, InlineFormSynchronizationDirection direction);

		void SynchronizeFrameData(IInlineForm inlineForm, ITechnologyStatement statement, InlineFormSynchronizationDirection direction);

		void SynchronizePositions(IInlineForm inlineForm, ITechnologyStatement statement, InlineFormSynchronizationDirection direction);

		/// <summary>
		/// Works on one parameter and one position frame rather than on a whole form and statement.
		/// </summary>
		void SynchronizePosition(IVariableCommandParameter targetParameter, IPositionFrame sourcePositionFrame);

		void SynchronizeProperty(IProperty statementProperty, IInlineForm inlineForm);

		void SynchronizeParameter(ICommandParameter parameter, ITechnologyStatement statement);

		void AddParameter(ICommandParameter parameter, ITechnologyStatement statement, IInlineForm inlineForm);

		void RemoveParameter(string parameterName, ITechnologyStatement statement);
	}
}
