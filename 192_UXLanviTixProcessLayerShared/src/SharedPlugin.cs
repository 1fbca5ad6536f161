/*
 * Tracks, for the whole process, whether a layout is currently loading or closing. The
 * MEF-exported plugin receives the host application through its importing constructor and hooks
 * four layout events. The loading and closing handlers raise the matching static flag, and the
 * loaded and closed handlers clear it again. Other code reads the flags through the static
 * properties, so they reflect the last event seen by any instance.
 */
using Create3D = TelveVo.Create3D;
using System.ComponentModel.Composition;
using UX.LanviTix.ProcessLayer.Shared;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Shared
{
    [Export(typeof(IPlugin))]
    public class SharedPlugin : IPlugin
    {
        #region constructor

        [ImportingConstructor]
        public SharedPlugin([Import] Create3D.IApplication application)
        {
            // Without an application no events are hooked, and this instance never changes either
            // flag.
            if (application != null)
            {
                application.LayoutLoading += Application_LayoutLoading;
                application.LayoutLoaded += Application_LayoutLoaded;
                application.LayoutClosing += Application_LayoutClosing;
                application.LayoutClosed += Application_LayoutClosed;
            }
        }

        #endregion

        #region methods

        public static bool IsLayoutClosing { get; internal set; }

        public static bool IsLayoutLoading { get; internal set; }

        public void Exit()
        {
        }

        public void Initialize()
        {
        }

        #endregion methods

        #region eventhandler
        private void Application_LayoutClosed(object sender, Create3D.LayoutClosedEventArgs e)
        {
            IsLayoutClosing = false;
        }

        private void Application_LayoutClosing(object sender, Create3D.LayoutClosingEventArgs e)
        {
            IsLayoutClosing = true;
        }

        private void Application_LayoutLoaded(object sender, Create3D.LayoutLoadedEventArgs e)
        {
            IsLayoutLoading = false;
        }

        private void Application_LayoutLoading(object sender, Create3D.LayoutLoadingEventArgs e)
        {
            IsLayoutLoading = true;
        }
        #endregion eventhandler
    }
}
