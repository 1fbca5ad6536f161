/*
 * Cell analyzer that only blocks for the given number of milliseconds and returns no results.
 * Because Analyze is an iterator, the sleep happens when its result is enumerated, not when
 * Analyze is called.
 */
using System.Collections.Generic;
using System.Threading;

using BelneVel.Atoms;
using BelneVel.ProjectAnalysis.Contracts;


namespace BelneVel.ProjectAnalysis
{
    public class PerformanceAnalyzer : IProjectAnalyzer<ICell>
    {
        private readonly int waitTime;

        public string Triggers { get; set; }
        public PerformanceAnalyzer(int waitTime)
        {
            this.waitTime = waitTime;
        }

        #region IAnalyzer members

        public IEnumerable<AnalyzerResult> Analyze(ICell cell)
        {
            Thread.Sleep(waitTime);
            yield break;
        }

        #endregion

        #region Object interface

        public string Name
        {
            get { return "PerformanceAnalyzer"; }
        }

        #endregion
    }
}
