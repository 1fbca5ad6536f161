using System;

namespace BelneVel.Editors.Common.ContextActions
{
    /// <summary>
    /// A renderer which draws <see cref="IContextAction"/>s in the <see cref="LandaliaTextEditor"/>.
    /// </summary>
    /// <seealso cref="IDisposable" />
    public interface IContextActionsRenderer : IDisposable
    {
        /// <summary>
        /// Enables this renderer.
        /// </summary>
        void Enable();

        /// <summary>
        /// Enables this renderer in the special case.
        /// </summary>
        /// <param name="key">The key.</param>
        void Enable(string key);

        /// <summary>
        /// Disables this renderer.
        /// </summary>
        void Disable();

        /// <summary>
        /// Disables this renderer in the special case.
        /// </summary>
        /// <param name="key">The key.</param>
        void Disable(string key);

        /// <summary>
        /// Updates this renderer in the <see cref="LandaliaTextEditor"/>.
        /// </summary>
        void Update();
    }
}
