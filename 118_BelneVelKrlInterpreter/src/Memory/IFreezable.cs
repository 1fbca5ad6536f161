/*
 * Single-method contract for objects that can be frozen; IStructure implements it.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public interface IFreezable
	{
		void Freeze();
	}
}
