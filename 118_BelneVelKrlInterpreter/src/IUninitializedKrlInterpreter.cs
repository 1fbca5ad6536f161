/*
 * An interpreter that reports IsInitialized and whose Initialize call returns an IKrlInterpreter.
 */
namespace BelneVel.KrlInterpreter
{
	public interface IUninitializedKrlInterpreter : IKrlInterpreter, System.IDisposable
	{
		IKrlInterpreter Initialize();

		bool IsInitialized { get; }
	}
}
