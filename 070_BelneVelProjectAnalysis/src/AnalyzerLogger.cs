/*
 * Routes analysis log messages to a single process-wide TraceSource whose switch passes events of
 * every level. Static methods do the work. The one private instance, reached through GetInstance,
 * implements IAnalyzerLogger by forwarding each interface call to the matching static method, so
 * interface callers and static callers share the same source and listeners. Indentation is not
 * stored here. It lives in the IndentLevel of each listener attached to the source, which Indent,
 * Unindent and ResetIndent change directly.
 */
using System.Diagnostics;
using JetBrains.Annotations;

namespace BelneVel.ProjectAnalysis
{
   public class AnalyzerLogger : IAnalyzerLogger
   {
      static AnalyzerLogger()
      {
         // SourceLevels.All lets every event type through the source's switch, so any further
         // filtering is left to the listeners.
         TraceSource = new TraceSource( "BelneVel.ProjectAnalysis", SourceLevels.All );
         Instance    = new AnalyzerLogger();
      }

      
      [StringFormatMethod( "message" )]
      public static void Debug( string message, params object[] parameters )
      {
         WriteLine( message, TraceEventType.Verbose, parameters );
      }


      [StringFormatMethod( "message" )]
      public static void Error( string message, params object[] parameters )
      {
         WriteLine( message, TraceEventType.Error, parameters );
      }

      
      public static IAnalyzerLogger GetInstance()
      {
         return Instance;
      }


      public static void Indent()
      {
         // Only listeners attached at the time of the call are changed, so a listener added later
         // keeps its own level.
         foreach( TraceListener traceListener in TraceSource.Listeners )
         {
            traceListener.IndentLevel++;
         }
      }


      [StringFormatMethod( "message" )]
      public static void Info( string message, params object[] parameters )
      {
         WriteLine( message, TraceEventType.Information, parameters );
      }


      public static void Unindent()
      {
         foreach( TraceListener traceListener in TraceSource.Listeners )
         {
            // TraceListener clamps a negative IndentLevel to zero, so an extra Unindent at level 0
            // leaves the level at 0.
            traceListener.IndentLevel--;
         }
      }


      [StringFormatMethod( "message" )]
      public static void Warning( string message, params object[] parameters )
      {
         WriteLine( message, TraceEventType.Warning, parameters );
      }


      [StringFormatMethod( "message" )]
      public static void WriteLine( string message, TraceEventType type, params object[] parameters )
      {
         // Every event uses id 1, and the message is a composite format string filled from the
         // parameters. Flush after each event pushes it to the listeners right away instead of
         // leaving it in their buffers.
         TraceSource.TraceEvent( type, 1, message, parameters );
         TraceSource.Flush();
      }


      #region IAnalyzerLogger members

      void IAnalyzerLogger.Debug( string message, params object[] parameters )
      {
         Debug( message, parameters );
      }


      void IAnalyzerLogger.Error( string message, params object[] parameters )
      {
         Error( message, parameters );
      }


      void IAnalyzerLogger.Indent()
      {
         Indent();
      }


      void IAnalyzerLogger.Info( string message, params object[] parameters )
      {
         Info( message, parameters );
      }


      void IAnalyzerLogger.Unindent()
      {
         Unindent();
      }


      void IAnalyzerLogger.Warning( string message, params object[] parameters )
      {
         Warning( message, parameters );
      }


      void IAnalyzerLogger.WriteLine( string message, TraceEventType level, params object[] parameters )
      {
         WriteLine( message, level, parameters );
      }

      #endregion

      #region private members

      
      /// <summary>
      /// Because the constructor is private, the Instance made in the static constructor is the
      /// only object of this type.
      /// </summary>
      private AnalyzerLogger()
      {
      }


      /// <summary>
      /// Sets every attached listener back to level 0, which clears any imbalance left by Indent
      /// and Unindent calls.
      /// </summary>
      public void ResetIndent()
      {
         foreach( TraceListener traceListener in TraceSource.Listeners )
         {
            traceListener.IndentLevel = 0;
         }
      }
      #endregion

      #region attributes


      private static readonly AnalyzerLogger Instance;

      private static readonly TraceSource TraceSource;

      #endregion


      #region Implementation of IAnalyzerLogger


      /// <summary>
      /// Each call returns a new LoggerBracket tied to this instance and the given name.
      /// AnalyzerLoader opens these in using blocks around each loading step.
      /// </summary>
      public LoggerBracket CreateBracket(string name)
      {
         return new LoggerBracket(this, name);
      }
      #endregion
   }
}
