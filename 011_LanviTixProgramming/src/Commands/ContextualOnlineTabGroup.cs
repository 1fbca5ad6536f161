/*
 * Contextual ribbon tab group whose base background colour follows the state of the programming
 * environment's active online connection. It learns of connection replacements through the
 * environment's event and of state changes through the current connection's event, and recomputes
 * the colour each time. When the host assigns the underlying tab-group object, the current colour
 * is written into it by reflection on the application dispatcher.
 */
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Online;
using System;
using System.ComponentModel.Composition;
using System.Windows.Media;
using LanviTix.Programming.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using TelveVo.UX.Shared.Reflection;
using Color = System.Windows.Media.Color;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IContextualTabGroup))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class ContextualOnlineTabGroup : IContextualTabGroup
    {
        public static readonly string TabGroupKey = nameof(ContextualOnlineTabGroup);

        private static readonly Color WarnColor = Color.FromRgb(252, 177, 6);

        private static readonly Color ConnectingColor = Color.FromRgb(103, 186, 233);

        private static readonly Color ConnectedColor = Color.FromRgb(57, 170, 19);

        private object igContextualTabGroup;

        public string Key => TabGroupKey;

        public string Caption => Resources.ContextualOnlineTabGroupHeader;

        public bool IsVisible => false;

        public Color? BaseBackColor { get; private set; }

        public object IgContextualTabGroup
        {
            get
            {
                return igContextualTabGroup;
            }
            set
            {
                igContextualTabGroup = value;
                // Assigning the host object applies the current colour at once, so a colour
                // computed before the object existed still reaches it.
                UpdateColor();
            }
        }

        public IProgrammingEnvironment ProgrammingEnvironment { get; }

        public IOnlineConnectionHandler ActiveOnlineConnection { get; private set; }

        [ImportingConstructor]
        public ContextualOnlineTabGroup(IProgrammingEnvironment programmingEnvironment)
        {
            ProgrammingEnvironment = programmingEnvironment;
            // Until this event first fires, ActiveOnlineConnection is null and BaseBackColor stays
            // unset.
            ProgrammingEnvironment.ActiveOnlineConnectionChanged += OnActiveOnlineConnectionChanged;
        }

        /// <summary>
        /// Detaching from the previous connection first means only the current connection's state
        /// changes cause updates.
        /// </summary>
        private void OnActiveOnlineConnectionChanged(object sender, EventArgs e)
        {
            if (ActiveOnlineConnection != null)
            {
                ActiveOnlineConnection.StateChanged -= OnActiveOnlineConnectionStateChanged;
            }
            ActiveOnlineConnection = ProgrammingEnvironment.ActiveOnlineConnection;
            if (ActiveOnlineConnection != null)
            {
                ActiveOnlineConnection.StateChanged += OnActiveOnlineConnectionStateChanged;
            }
            UpdateColor();
        }

        /// <summary>
        /// Dispatcher.Invoke runs the reflection write on the application's dispatcher thread and
        /// waits for it; nothing is written until a host object exists.
        /// </summary>
        private void UpdateColor()
        {
            BaseBackColor = GetColor();
            if (igContextualTabGroup != null)
            {
                WpfApplication.MainApplication.Dispatcher.Invoke(delegate
                {
                    ReflectionHelper.SetValue(IgContextualTabGroup, "BaseBackColor", BaseBackColor);
                });
            }
        }

        /// <summary>
        /// No connection, or any state other than Connecting or Connected, gives WarnColor.
        /// </summary>
        private Color GetColor()
        {
            OnlineConnectionState? state = ActiveOnlineConnection?.State;
            if (!state.HasValue)
            {
                return WarnColor;
            }
            switch (state.Value)
            {
                case OnlineConnectionState.Connecting:
                    return ConnectingColor;
                case OnlineConnectionState.Connected:
                    return ConnectedColor;
                default:
                    return WarnColor;
            }
        }

        private void OnActiveOnlineConnectionStateChanged(object sender, OnlineConnectionStateChangedEventArgs e)
        {
            UpdateColor();
        }
    }
}
