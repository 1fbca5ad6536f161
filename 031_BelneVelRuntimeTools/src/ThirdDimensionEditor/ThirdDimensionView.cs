/*
 * Shows a 3D demo scene. It creates a perspective camera at z = 12 looking down −Z, adds ambient
 * and directional light, and builds three layers of balls into one visual. It then hands the
 * camera to MouseHelper with the black border as its event source. ICanSave is implemented only
 * nominally: nothing ever becomes dirty.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.RuntimeTools.ThirdDimensionEditor
{
    /// <summary>
    /// The 3D demo editor: a cube of 3 x 3 x 3 balls (three slices built by
    /// <see cref="BallCubeBuilder"/>) in a lit viewport; the mouse turns the camera
    /// (<see cref="MouseHelper"/>). Nothing to save.
    /// </summary>
    public class ThirdDimensionView : UserControl, ICanSave
    {
        private readonly MouseHelper mouseHelper;

        public ThirdDimensionView()
        {
            var camera = new PerspectiveCamera(new Point3D(0, 0, 12), new Vector3D(0, 0, -1), new Vector3D(0, 1, 0), 45);
            var viewport = new Viewport3D { Camera = camera };
            var lights = new ModelVisual3D
            {
                Content = new Model3DGroup
                {
                    Children =
                    {
                        new AmbientLight(Color.FromRgb(0x40, 0x40, 0x40)),
                        new DirectionalLight(Colors.White, new Vector3D(-1, -1, -2))
                    }
                }
            };
            viewport.Children.Add(lights);

            var balls = new ModelVisual3D();
            var builder = new BallCubeBuilder(balls);
            // BuildSlice is called with second arguments −2, 0 and 2, centring the three layers on
            // the origin where the camera looks.
            for (int slice = -1; slice <= 1; slice++)
            {
                builder.BuildSlice(null, slice * 2);
            }

            viewport.Children.Add(balls);

            // The black background makes the whole border area hit-testable, so the mouse helper
            // gets events even where no ball is drawn.
            var border = new Border { Background = Brushes.Black, Child = viewport };
            this.Content = border;
            this.mouseHelper = new MouseHelper(camera) { EventSource = border };
        }

        public event EventHandler IsDirtyChanged
        {
            // Handlers are discarded because IsDirty is always false, so the event is never
            // raised.
            add { }
            remove { }
        }

        public bool IsDirty => false;

        public void Save()
        {
        }
    }
}
