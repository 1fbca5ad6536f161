using System.Windows.Media.Media3D;

namespace BelneVel.RuntimeTools.ThirdDimensionEditor
{
    public class BallCubeBuilder
    {
        private ModelVisual3D _mv3D;

        public BallCubeBuilder(ModelVisual3D modelVisual3D)
        {
            _mv3D = modelVisual3D;
        }

        /// <summary>
        /// Adds a 3 by 3 grid of balls at depth offsetZ. X takes the values -2, 0, 2 (row 0 to 2)
        /// and Y takes -2, 0, 2 (col -1 to 1).
        /// </summary>
        public void BuildSlice(string imageSrc, double offsetZ)
        {
            Point3D offset = new Point3D(0, 0, offsetZ);
            // for all rows
            for (int row = 0; row < 3; row++)
            {
                // for each cell in row
                for (int col = -1; col < 2; col++)
                {
                    // create the Child ball
                    Ball child = new Ball();

                    child.ImageSource = imageSrc;

                    // set the position of the ball
                    offset.X = (row * 2) - 2;
                    offset.Y = (col * 2);
                    child.Offset = offset;
                    // add it to the visual
                    _mv3D.Children.Add(child);
                }
            }
        }
    }
}
