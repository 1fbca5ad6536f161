/*
 * Script-facing contract for the list of axis descriptions.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.AxesInfo
{
    public interface IAxesInfo
    {
        IList<ScriptingAxis> Axes { get; }
    }
}
