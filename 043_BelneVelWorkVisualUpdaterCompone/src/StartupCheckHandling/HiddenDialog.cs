/*
 * Provides the pieces for reporting an update as an analysis notification. A dialog whose Close
 * does nothing lets update loading run without a window. An analyzer only names the source, and a
 * result stays listed until CanBeRemoved is set.
 */
using JetBrains.Annotations;

using BelneVel.ProjectAnalysis;
using BelneVel.ProjectAnalysis.Contracts;

namespace BelneVel.WorkVisualUpdaterComponent.StartupCheckHandling
{
    internal class HiddenDialog : IDialog
    {
        public void Close()
        {
        }
    }

    internal class UpdateAvailableAnalyzer : IProjectAnalyzer
    {
        public string Triggers { get; set; }
        public string Name { get; } = "UpdateAvailableReporter";
    }

   internal class UpdateAvailableResult : AnalyzerResult, IFixedAnalyzerResult
   {
      public UpdateAvailableResult([NotNull] IProjectAnalyzer source, string id, ResultType type, [NotNull] string message)
         : base(source, id, type, message)
      {
      }

      public bool CanBeRemoved { private get; set; }

      /// <summary>
      /// Returns false once CanBeRemoved has been set to true.
      /// </summary>
      public bool StillAvailableAfterNextAnalyzeCall() => !CanBeRemoved;
   }
}
