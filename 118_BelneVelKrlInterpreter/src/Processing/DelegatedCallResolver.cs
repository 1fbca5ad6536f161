using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Processing
{
    /// <summary>
    /// Implements a call resolver based on delegate.
    /// </summary>
    internal class DelegatedCallResolver : ICallResolver
    {
        private readonly Func<IKrlCall, ICallProcessor> createCallFunc;

        /// <summary>
        /// Creates a new <see cref="DelegatedCallResolver"/> instance.
        /// </summary>
        /// <param name="createCallFunc">Function to create calls.</param>
        public DelegatedCallResolver(Func<IKrlCall, ICallProcessor> createCallFunc)
        {
            this.createCallFunc = createCallFunc ?? throw new ArgumentNullException(nameof(createCallFunc));
        }
        
        /// <inheritdoc />
        public ICallProcessor CreateCall(IKrlCall call)
        {
            // The delegate is never null after construction, so the null check does not apply; a
            // delegate returning null yields a null processor.
            return createCallFunc?.Invoke(call);
        }
    }
}
