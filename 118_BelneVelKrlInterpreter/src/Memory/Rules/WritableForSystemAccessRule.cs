/*
 * Access rule that allows all reads and lets only ISystemRequester requesters write. Any other
 * requester, including null, gets VariableReadonlyException.
 */
using System.Diagnostics;

namespace BelneVel.KrlInterpreter.Memory.Rules
{
	[DebuggerDisplay("System: Read/Write, Other: Read")]
	internal class WritableForSystemAccessRule : IAccessRule
	{
		public void EnsureReadAccess(IRequester requester, string name, object parameters)
		{
			// Nothing to do here
		}

		public void EnsureWriteAccess(IRequester requester, string name, object value, object parameters)
		{
            if (!(requester is ISystemRequester))
            {
                throw new VariableReadonlyException(name);
            }
		}
	}
}
