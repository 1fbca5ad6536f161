using System.Collections.Generic;
using BelneVel.ProjectAnalysis.Contracts;


namespace BelneVel.ProjectAnalysis
{
   using Atoms;
   // Use a wrapper to put a job into the task queue 
   internal class AnalyzerJob 
   {
      public IList<IProjectAnalyzer> Analyzers
      {
         get;
         private set;
      }

      public ICell Cell
      {
         get;
         private set;
      }

      #region Constructor


      /// <summary>
      /// Both values are stored as given, without null checks or copying, so later changes to the
      /// caller's analyzer list show through Analyzers.
      /// </summary>
      public AnalyzerJob( ICell cell, IList<IProjectAnalyzer> analyzers )
      {
         Analyzers = analyzers;
         Cell      = cell;
      }

      #endregion
   }
}
