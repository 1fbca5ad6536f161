/*
 * Checks that a requester may read or write a named value, given extra parameters and, for writes,
 * the value being written.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public interface IAccessRule
	{
		void EnsureReadAccess(IRequester requester, string name, object parameters);

		void EnsureWriteAccess(IRequester requester, string name, 
			object value, object parameters);
	}
}
