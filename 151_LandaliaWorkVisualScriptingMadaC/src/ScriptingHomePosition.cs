/*
 * Mutable holder pairing a position with a tolerance, both doubles set by the constructor and
 * changeable afterwards, with no range checks.
 */
namespace Landalia.WorkVisual.Scripting.MadaConfiguration
{
    public class ScriptingHomePosition
    {
        #region constructors

        public ScriptingHomePosition(double position, double tolerance)
        {
            Position = position;
            Tolerance = tolerance;
        }

        #endregion

        #region properties

        public double Position { get; set; }

        public double Tolerance { get; set; }

        #endregion
    }
}
