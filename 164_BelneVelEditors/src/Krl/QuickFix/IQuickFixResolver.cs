/*
 * Turns an analyser result into possible resolutions and applies a chosen one, returning a bool.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Analysers;

namespace BelneVel.Editors.Krl.QuickFix
{
    public interface IQuickFixResolver
    {
        IList<Resolution> ProvideResolutions(AnalyserResult result);

        bool Solve(Resolution resolution);
    }
}
