/*
 * Reports that a generation context lacks an object of an expected type, given either as a name or
 * as a Type.
 */
using System;

namespace Landalia.Projector.ActionsCore
{
    public class MissingContextInformationException : GeneratorActionException
    {
        public MissingContextInformationException(string expectedType)
            : base($"The context does not contain a required object of type {expectedType}")
        {
        }

        /// <summary>
        /// Uses Type.Name, which omits the namespace; for example, List&lt;int&gt; gives List`1.
        /// </summary>
        public MissingContextInformationException(Type expectedType)
            : this(expectedType.Name)
        {
        }
    }
}
