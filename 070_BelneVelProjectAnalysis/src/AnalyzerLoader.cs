/*
 * Turns a project analysis configuration into analyzer instances and hands each one to a callback
 * the caller supplies. LoadAnalyzers walks the configured entries in order and skips disabled ones
 * with a warning. Each remaining entry takes one of two paths. A component entry asks the
 * component framework for an analyzer component and pulls one analyzer per child entry from it. A
 * type entry resolves a type name and has the container create the analyzer. Both paths copy the
 * configured triggers onto the analyzer before the callback sees it, and they log their failures
 * instead of rethrowing them.
 */
using System;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Ioc;


namespace BelneVel.ProjectAnalysis
{
   public class AnalyzerLoader
   {
      #region constructor


      /// <summary>
      /// The container is used both to create stand-alone analyzers and as an argument passed to
      /// analyzer components. The logger goes into the public Logger property, so it can be
      /// replaced after construction.
      /// </summary>
      public AnalyzerLoader( IContainer container, ISyritiaComponentFramework componentFramework, IAnalyzerLogger logger )
      {
         this.container      = container;
         this.componentFramework = componentFramework;
         
         Logger = logger;
      }

      #endregion


      #region public attributes


      public IAnalyzerLogger Logger
      {
         get;
         set;
      }


      /// <summary>
      /// The callback fires once for each analyzer that loaded, in configuration order, and this
      /// method keeps no list of them. An entry that is enabled but has neither Component nor Type
      /// set is passed over without any log output.
      /// </summary>
      public void LoadAnalyzers( [NotNull] ProjectAnalysisConfiguration analysisConfiguration, Action<IProjectAnalyzer> loadedCallback )
      {
         if( analysisConfiguration == null )
         {
            throw new ArgumentNullException( "analysisConfiguration" );
         }

         using( Logger.CreateBracket( "Loading configured analyzers..." ) )
         {
            foreach( ProjectAnalyzerConfigElement analyzerConfiguration in analysisConfiguration.Analyzers )
            {
               if( IsDisabled( analyzerConfiguration ) )
               {
                  continue;
               }

               // Component is checked first, so an entry that sets both Component and Type is
               // loaded only as a component and its Type is ignored.
               if( analyzerConfiguration.Component != null )
               {
                  using( Logger.CreateBracket( "Loading analyzer component" ) )
                  {
                     LoadAnalyzerComponent( loadedCallback, analyzerConfiguration );
                  }
               }
               else if( analyzerConfiguration.Type != null )
               {
                  using( Logger.CreateBracket( "Loading stand alone analyzer" ) )
                  {
                     LoadSingleAnalyzer( loadedCallback, analyzerConfiguration );
                  }
               }
            }
         }
      }

      #endregion

      
      #region private members


      /// <summary>
      /// Returns true when Enabled is false. The warning's wording depends on whether the entry
      /// names a component, in which case all of its child analyzers are skipped, or a single
      /// analyzer.
      /// </summary>
      private bool IsDisabled( ProjectAnalyzerConfigElement analyzerConfiguration )
      {
         if( !analyzerConfiguration.Enabled )
         {
            if( analyzerConfiguration.Component != null )
            {
               Logger.Warning( LoaderSkippedComponentAnalyzersMessage, analyzerConfiguration.Name );
            }
            else
            {
               Logger.Warning( LoaderSkippedSingleAnalyzerMessage, analyzerConfiguration.Name );
            }

            return true;
         }

         return false;
      }


      private void LoadAnalyzerComponent( Action<IProjectAnalyzer> loadedCallback, ProjectAnalyzerConfigElement analyzerConfiguration )
      {
         try
         {
            // The as cast yields null both when the framework returns null and when it returns an
            // object that is not an IAnalyzerComponent. Both cases end in the not-found error
            // below.
            IAnalyzerComponent analyzerComponent = componentFramework.GetComponent( analyzerConfiguration.Component ) as IAnalyzerComponent;
            if( analyzerComponent != null )
            {
               Logger.Info( AnalyzerComponentFoundMessage, analyzerComponent );

               foreach( ChildAnalyzer childAnalyzer in analyzerConfiguration.Analyzers )
               {
                  string analyzerName = childAnalyzer.Name;
                  // The component gets the container and the child's name, and that name is the
                  // only per-child key used to ask for an analyzer.
                  IProjectAnalyzer analyzer = analyzerComponent.GetAnalyzer( container, analyzerName );

                  if( analyzer == null )
                  {
                     Logger.Error( "Analyzer component {0} did return a null for the analyzer with name {1}!", analyzerComponent,
                                   analyzerName );
                     continue;
                  }

                  // BuildUp runs on the returned analyzer before its triggers are set and before
                  // the callback fires. The stand-alone path has no BuildUp call, because its
                  // instance comes from container.Create instead.
                  container.BuildUp( analyzer );
                  // Triggers are taken from the child entry, not from the parent component entry.
                  analyzer.Triggers = childAnalyzer.Triggers;
                  loadedCallback( analyzer );

                  Logger.Info( AddedAnalyzerMessage, analyzer.Name );
               }
            }
            else
            {
               Logger.Error( ComponentNotFoundMessage, analyzerConfiguration.Component, analyzerConfiguration.Name );
            }
         }
         catch( Exception e )
         {
            // An exception ends the loop over children, so analyzers after the failing child in
            // the same component are not loaded. Those already passed to the callback stay loaded,
            // and only the exception message is logged.
            Logger.Error( "Loading error: {0}", e.Message );
         }
      }


      private void LoadSingleAnalyzer( Action<IProjectAnalyzer> loadedCallback, ProjectAnalyzerConfigElement analyzerConfiguration )
      {
         // Type.GetType with a plain string needs an assembly-qualified name unless the type is in
         // the calling assembly or mscorlib. A name it cannot resolve gives null.
         Type type = Type.GetType( analyzerConfiguration.Type );
         if( type == null )
         {
            Logger.Error( "The type '{0}' of the analyzer '{1}' could not be resolved!", analyzerConfiguration.Type,
                          analyzerConfiguration.Name );

            return;
         }

         try
         {
            // The as cast turns a created object that is not an IProjectAnalyzer into null, which
            // is reported as a failed creation.
            IProjectAnalyzer analyzer = container.Create( type ) as IProjectAnalyzer;
            if( analyzer == null )
            {
               Logger.Error( CreateAnalyzerInstanceFailedMessage, analyzerConfiguration.Name );
               return;
            }

            analyzer.Triggers = analyzerConfiguration.Triggers;
            loadedCallback( analyzer );

            Logger.Info( AddedAnalyzerMessage, analyzer.Name );
         }
         catch( Exception e )
         { 
             // Unlike the component path, this logs the full exception text including the stack
             // trace, followed by a second line naming the analyzer.
             Logger.Error( e.ToString() );
             Logger.Error( UnknownErrorOccuredWhileCreatingAnalyzerInstance, analyzerConfiguration.Name );
         }
      }

      #endregion


      #region attributes


      /// <summary>
      /// These format strings are internal, so they are visible within the assembly. Their
      /// placeholders are filled in order from the parameters of the logger call.
      /// </summary>
      internal const string AddedAnalyzerMessage = "Added analyzer: {0}";

      internal const string AnalyzerComponentFoundMessage = "Analyzer component found: {0}";

      internal const string ComponentNotFoundMessage = "The component '{0}' of the analyzer '{1}' was not found!";

      internal const string CreateAnalyzerInstanceFailedMessage =
         "Could not create an instance of the analyzer '{0}' !";

      internal const string UnknownErrorOccuredWhileCreatingAnalyzerInstance =
         "Unknwon error occurred while creating an instance of the analyzer '{0}'.";

      internal const string LoaderSkippedComponentAnalyzersMessage =
         "Skipped loading all analyzers from component '{0}' because the  analyzer component is disabled by the configuration.";

      internal const string LoaderSkippedSingleAnalyzerMessage =
         "Skipped loading analyzer '{0}' because it is disabled by the configuration.";


      private readonly ISyritiaComponentFramework componentFramework;

      private readonly IContainer container;

      #endregion
   }
}
