namespace BelneVel.KrlInterpreter.Memory
{
    using BelneVel.Krl2.Contracts;
    using System;
    using System.Linq;

    /// <summary>
    /// Used to create a new scope for a method invocation. If the scope is disposed the scope is
    /// closed and the dispose callback is invoked.
    /// </summary>
    public class VolatileMemoryScope : MemoryScope, IVolatileMemoryScope
    {
        private readonly Action<VolatileMemoryScope> onDispose;

        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="VolatileMemoryScope"/> class.
        /// </summary>
        /// <param name="memoryManager">
        /// The memory manager the scope is is allocated to.
        /// </param>
        /// <param name="parent">
        /// <see cref="IMemoryScope"/> the new scope inherits visibilities from. Can be <c>null</c>.
        /// </param>
        /// <param name="description">
        /// The description of the scope.
        /// </param>
        /// <param name="onDispose">
        /// Callback when the scope is disposed.
        /// </param>
        /// <param name="function">
        /// Function this memory scope is allocated to. If this parameter
        /// is specified the model and the module are set according to the
        /// function's module. This parameter can be <c>null</c>.
        /// </param>
        public VolatileMemoryScope(IMemoryManager memoryManager, IMemoryScope parent, string description, Action<VolatileMemoryScope> onDispose, IKrlFunction function)
            : base(memoryManager, parent, description, function?.Module?.Model, function?.Module, function)
        {
            this.onDispose = onDispose;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="VolatileMemoryScope"/> class.
        /// </summary>
        ~VolatileMemoryScope()
        {
            // The finalizer skips the callback but still closes the scope.
            this.Dispose(false);
        }

        /// <summary>
        /// Disposes this instance of the <see cref="VolatileMemoryScope"/> class.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes this instance of the <see cref="VolatileMemoryScope"/> class.
        /// </summary>
        /// <param name="disposing">If <see langword="true"/> the dispose callback is invoked.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated disposal is ignored, so the callback and Close run at most once.
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                // The callback runs before Close, so it still sees the scope open.
                this.onDispose?.Invoke(this);
            }

            this.Close();
            this.disposed = true;
        }
    }
}
