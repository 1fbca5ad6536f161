/*
 * Access rule that allows every read and rejects writes with VariableReadonlyException unless the
 * requester is an ISystemRequester.
 */
using System.Diagnostics;

namespace BelneVel.KrlInterpreter.Memory.Rules
{
	[DebuggerDisplay("ReadOnly")]
	internal class ReadOnlyAccessRule : IAccessRule
	{
		public void EnsureReadAccess(IRequester requester, string name, object parameters)
		{
			// Nothing to do here
		}

		public void EnsureWriteAccess(IRequester requester, string name, object value, object parameters)
		{
			if (requester is ISystemRequester)
			{
                return;
			}

            throw new VariableReadonlyException(name);
		}
	}
}
