namespace LanviTix.SafetySignals
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;

    using TelveVo.Create3D;

    /// <summary>
    ///     Implements <see cref="ISignal3DVisibilityManager" />.
    /// </summary>
    [Export(typeof(ISignal3DVisibilityManager))]
    public class Signal3DVisibilityManager : ISignal3DVisibilityManager
    {
        /// <summary>
        /// Keyed by controller id; the entries live only until the current layout is closed.
        /// </summary>
        private readonly Dictionary<string, bool> cache = new Dictionary<string, bool>();

        #region Ctor

        /// <summary>
        ///     Creates a new instance of the <see cref="Signal3DVisibilityManager" /> class.
        /// </summary>
        /// <param name="application"><see cref="IApplication" />.</param>
        [ImportingConstructor]
        public Signal3DVisibilityManager([Import] IApplication application)
        {
            // The manager subscribes for its whole lifetime and never unsubscribes, so stored
            // states are dropped whenever a layout closes.
            application.LayoutClosed += this.Application_LayoutClosed;
        }

        #endregion

        /// <inheritdoc />
        public event EventHandler<Signal3DVisibilityStateEventArgs> VisibilityStateChanged;

        /// <inheritdoc />
        public void MemorizeVisibilityState(bool isVisible, string controllerId)
        {
            // The value is stored before the event is raised, so handlers that call
            // GetVisibilityState already see the new value.
            this.cache[controllerId] = isVisible;
            this.VisibilityStateChanged?.Invoke(this, new Signal3DVisibilityStateEventArgs(isVisible, controllerId));
        }

        /// <inheritdoc />
        public bool GetVisibilityState(string controllerId)
        {
            // An unknown controller id reads as false, the same as an explicitly hidden state.
            return this.cache.TryGetValue(controllerId, out var isVisible) && isVisible;
        }

        private void Application_LayoutClosed(object sender, LayoutClosedEventArgs e)
        {
            this.cache.Clear();
        }
    }

    /// <summary>
    ///     Containing event arguments for <see cref="ISignal3DVisibilityManager.VisibilityStateChanged" />.
    /// </summary>
    public class Signal3DVisibilityStateEventArgs : EventArgs
    {
        /// <summary>
        ///     Creates a new instance of the <see cref="Signal3DVisibilityStateEventArgs" /> class.
        /// </summary>
        /// <param name="isVisible">A value indicating whether the state is visible.</param>
        /// <param name="controllerId">Identifier of the controller.</param>
        public Signal3DVisibilityStateEventArgs(bool isVisible, string controllerId)
        {
            this.IsVisible = isVisible;
            this.ControllerId = controllerId;
        }

        /// <summary>
        ///     Gets the id of the controller.
        /// </summary>
        public string ControllerId { get; }

        /// <summary>
        ///     Gets a value indicating whether the state is visible.
        /// </summary>
        public bool IsVisible { get; }
    }
}
