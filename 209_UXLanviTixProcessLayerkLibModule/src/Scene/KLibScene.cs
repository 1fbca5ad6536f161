/*
 * Keeps one shared physics scene converted from the application world's components and converts it
 * again only when the world's set of nodes changes. Scene compares a joined string of node IDs
 * with the last one seen. On a change it converts the components and attaches the listener to the
 * new scene, and on every access it lets the listener update the scene. ShowDisplay opens a window
 * on that scene, placed at the viewport camera's pose. Closing the layout clears all cached state,
 * so the next access rebuilds it.
 */
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using LANDALIA.klib.kdisplay;
using LANDALIA.klib.kkin;
using UX.LanviTix.ProcessLayer.kLibModules.Converter;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using UX.LanviTix.ProcessLayer.kLibModules.Listener;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.kLibModules.Scene
{
    [Export(typeof(IKLibScene))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class KLibScene : IKLibScene
    {
        private readonly IApplication _application;
        private readonly IKLibConverter _converter;

        private string _lastNodes;
        private IKLibListener _listener;
        private PhysicsScene _scene;
        private Display _display;

        [ImportingConstructor]
        protected KLibScene([Import] IKLibConverter converter, [Import] IApplication application)
        {
            _converter = converter;
            _application = application;
            application.LayoutClosing += Application_LayoutClosing;
        }

        public PhysicsScene Scene
        {
            get
            {
                if (SceneHasChanged())
                {
                    _scene = _converter.ConvertSimComponents(_application.World.Components, true);
                    _listener = _listener ?? IoC.Get<IKLibListener>();
                    _listener.CreateListener(_scene);
                }

                // Runs on every get, whether or not the scene changed, so it relies on a listener
                // created on this call or an earlier one.
                _listener.UpdateScene();

                return _scene;
            }
        }


        public void ShowDisplay()
        {
            if (_display == null || !_display.isWindowOpen())
            {
                _display = Display.createRef();
                _display.display(Scene.getRoot());
                _display.home();
                // Inverting the view matrix gives the camera's pose in the world, and its position
                // and orientation become the display viewpoint.
                var robotMatrix = IoC.Get<IViewport>().Window.Camera.ViewMatrix.Inverse();
                var robotPosition = robotMatrix.GetP();
                var robotCenterOfInterest = IoC.Get<IViewport>().Window.Camera.CenterOfInterest;
                var robotOrientation = robotMatrix.GetO();

                _display.setViewpoint(robotPosition.ToKLibVector3(), robotCenterOfInterest.ToKLibVector3(),
                    robotOrientation.ToKLibVector3());
            }
        }

        public IKLibListener Listener
        {
            get
            {
                _listener = _listener ?? IoC.Get<IKLibListener>();
                return _listener;
            }
        }

        private void Application_LayoutClosing(object sender, LayoutClosingEventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// Updates _lastNodes as a side effect, so a second call without world changes returns
        /// false; after Reset the stored null differs even from an empty join.
        /// </summary>
        private bool SceneHasChanged()
        {

            var currentNodes = string.Join(";",
                _application.World.Components.Select(x => x.Nodes).SelectMany(x => x).Select(x => x.ToGNodeID()));

            var hasChanged = currentNodes != _lastNodes;

            _lastNodes = currentNodes;

            return hasChanged;
        }

        public void Reset()
        {
            _display = null;
            _listener = null;
            _scene = null;
            _lastNodes = null;
        }
    }
}
