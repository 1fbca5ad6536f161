using Landalia.TechnologyCore;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore
{
	/// <summary>
	/// The shorter calls of <see cref="IInlineFormHandler"/> the statements make: without the last flag the
	/// variables of the inline form are created (the statements pass <c>false</c> only where the variables
	/// already exist).
	/// </summary>
	public static class InlineFormHandlerExtensions
	{
		/// <summary>Creates the inline form of the identifier, or <see langword="null"/> if the robot's technologies have none.</summary>
		public static IInlineForm Create(this IInlineFormHandler handler, ISimComponent component, string inlineFormIdentifier, bool refresh)
		{
			return handler.Create(component, inlineFormIdentifier, allowNull: true);
		}

		public static void Initialize(this IInlineFormHandler handler, IInlineForm inlineForm, IInlineFormInitializationValueProvider initializationValueProvider, IInlineFormVariablesProvider variablesProvider)
		{
			handler.Initialize(inlineForm, initializationValueProvider, variablesProvider, true);
		}

		/// <summary>Initializes the inline form; with <paramref name="synchronizeVariables"/> false its variables are not created.</summary>
		public static void Initialize(this IInlineFormHandler handler, IInlineForm inlineForm, IInlineFormInitializationValueProvider initializationValueProvider, IInlineFormVariablesProvider variablesProvider, bool synchronizeVariables)
		{
			handler.Initialize(inlineForm, initializationValueProvider, variablesProvider, createVariables: synchronizeVariables);
		}

		public static void Convert(this IInlineFormHandler handler, IInlineForm sourceInlineForm, IInlineForm targetInlineForm, IInlineFormInitializationValueProvider initializationValueProvider, IInlineFormVariablesProvider variablesProvider)
		{
			handler.Convert(sourceInlineForm, targetInlineForm, initializationValueProvider, variablesProvider, true);
		}

		public static void Copy(this IInlineFormHandler handler, IInlineForm sourceInlineForm, IInlineForm targetInlineForm, IInlineFormVariablesProvider variablesProvider)
		{
			handler.Copy(sourceInlineForm, targetInlineForm, variablesProvider, true);
		}
	}
}
