/*
 * Declares BeginEdit and EndEdit plus access to the module, global point and config variables as
 * IModuleVariables.
 */
using BelneVel.Krl2.DataModel;

namespace LanviTix.Programming.TechnologyCore
{
	public interface IInlineFormVariablesProvider
	{
		void BeginEdit();
		void EndEdit();
		IModuleVariables GetModuleVariables();
		IModuleVariables GetGlobalPointVariables();
		IModuleVariables GetConfigVariables();
	}
}
