/*
 * Access rule that allows every read and allows writes from interpreters only when their type is
 * in the given set. Requesters that are not interpreters are not restricted.
 */
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.KrlInterpreter.Memory.Rules
{
	internal class WritableForInterpreterTypeAccessRule : IAccessRule
	{
		private readonly HashSet<InterpreterType> allowedInterpreterTypes;

		public WritableForInterpreterTypeAccessRule(params InterpreterType[] types)
		{
			// A null array yields an empty set, so every interpreter write is then rejected.
			allowedInterpreterTypes = new HashSet<InterpreterType>(types ?? Enumerable.Empty<InterpreterType>());
		}

		public void EnsureReadAccess(IRequester requester, string name, object parameters)
		{
			// Nothing to do here
		}

		public void EnsureWriteAccess(IRequester requester, string name, object value, object parameters)
		{
            if (requester is IInterpreterRequester interpreterRequester && !allowedInterpreterTypes.Contains(interpreterRequester.InterpreterType))
            {
                throw new VariableReadonlyException(name);
            }
		}
	}
}
