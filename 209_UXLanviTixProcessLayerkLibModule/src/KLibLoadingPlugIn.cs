/*
 * Checks at startup that the kLib libraries can be loaded, then sends kLib's log output to the
 * application's log folder. The class is exported through MEF as an IPlugin. Initialize runs the
 * load check first and the logger setup second. A failed check is reported and does not stop the
 * logger setup. Exit does nothing.
 */
using Caliburn.Micro;
using LANDALIA.klib.kcore;
using LANDALIA.klib.kdisplay;
using LANDALIA.klib.kdist;
using LANDALIA.klib.kgeo;
using LANDALIA.klib.kgrid;
using LANDALIA.klib.kkin;
using LANDALIA.klib.kplan;
using LANDALIA.klib.kqhull;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.Manager;
using UX.LanviTix.ProcessLayer.kLibModules.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using TelveVo.UX.Shared.MenuCommands.CollisionDetection;

namespace UX.LanviTix.ProcessLayer.kLibModules
{
    [Export(typeof(IPlugin))]
    class KLibLoadingPlugIn : IPlugin
    {
        /// <summary>
        /// Plugin Initialize method, called on VC startup
        /// Executes some logic on the KLib to check the corrrect dll loading
        /// </summary>
        public void Initialize()
        {
            // The load check catches its own exceptions, so the logger setup below is still
            // attempted after a failed check.
            CheckLoadingOfKLibDlls();
            OverwriteKLibLoggerTargetPath();
        }

        /// <summary>
        /// Plugin Exit method, called on VC closing
        /// </summary>
        public void Exit()
        {
        }

        private static void CheckLoadingOfKLibDlls()
        {
            // All probes share one try block, so the first call that throws skips the rest and
            // only that exception is reported.
            try
            {
                // just calling some sample functions to check whether all dlls can be loaded
                LANDALIA.klib.kcore.ID.createRef();
                LANDALIA.klib.kgeo.GeometricNode.createRef();
                LANDALIA.klib.kgeo.PolygonReducer.createRef();
                // The display module is probed through a static getter rather than createRef.
                LANDALIA.klib.kdisplay.Display.getWindowDefaultWidth();
                LANDALIA.klib.kdist.BoundingSphere.createRef();
                LANDALIA.klib.kgrid.DistanceField.createRef();
                LANDALIA.klib.kkin.Context.createRef();
                LANDALIA.klib.kqhull.ConvexHull.createRef();
                LANDALIA.klib.kplan.LinearInterp.createRef();
            }
            catch (Exception exception)
            {
                // The failure goes to the message service as an error, with the exception message
                // added after the resource text.
                IoC.Get<IMessageService>().AppendMessage($"KLibAccessPreCheck: {Resources.klibAccesProblemMessageBoxText} Exception: {exception.Message}", MessageLevel.Error, true);
                // The same resource text is then shown to the user in a modal dialog, titled with
                // the access-problem resource.
                VcMessageBox.Show(string.Format(Resources.klibAccesProblemMessageBoxText), string.Format(Resources.klibAccessProblem));
            }

        }

        private static void OverwriteKLibLoggerTargetPath()
        {
            // The log directory comes from the application setting service's AppLogFolder.
            var logOptions = new LANDALIA.klib.kcore.Logger.Options { logDir = IoC.Get<IApplicationSettingService>().AppLogFolder };
            LANDALIA.klib.kcore.Logger.init(logOptions);
        }
    }
}
