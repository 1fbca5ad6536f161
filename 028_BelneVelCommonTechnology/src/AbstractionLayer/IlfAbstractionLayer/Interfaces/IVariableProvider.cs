/*
 * Reads variables by name. Bool has its own getter because the class constraint limits the generic
 * getters to reference types.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
	public interface IVariableProvider
	{
		bool GetBoolVariable(string name);
		T GetVariable<T>(string name) where T : class;

		T GetLocalVariable<T>(string name) where T : class;

		bool LocalVariableExsists(string name);

		bool VariableExists(string name);

	}
}
