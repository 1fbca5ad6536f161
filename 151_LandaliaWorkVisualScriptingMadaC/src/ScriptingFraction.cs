/*
 * A mutable value type holding two integers, D and N, both 0 by default.
 */
namespace Landalia.WorkVisual.Scripting.MadaConfiguration
{
    public struct ScriptingFraction
    {
        #region properties

        public int D { get; set; }

        public int N { get; set; }

        #endregion
    }
}
