/*
 * Supplies the shared base for typed project analyzers: a settable trigger string and a default
 * name, leaving each subclass to produce the results.
 */
using System.Collections.Generic;
using BelneVel.ProjectAnalysis.Contracts;

namespace BelneVel.ProjectAnalysis.Analyzers
{
    using Atoms;

    public abstract class AnalyzerBase<T> : IProjectAnalyzer<T> where T : INamedDomainObject
    {
        public virtual string Name
        {
            // Uses the runtime subclass name, so each derived analyzer reports its own class name
            // unless it overrides this.
            get { return GetType().Name; }
        }

        public virtual string Triggers { get; set; }

        public abstract IEnumerable<AnalyzerResult> Analyze(T objectToAnalyse);
    }
}
