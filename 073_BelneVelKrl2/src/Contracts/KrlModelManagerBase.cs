/*
 * Re-parses lazily loaded KRL models when their registered text sources change. A source change
 * goes from OnSourceChanged to UpdateAsync. UpdateAsync either queues Parse on the ParserQueue or,
 * if the model is not loaded yet or its updates are suppressed, parks the arguments in
 * outstandingUpdates. OnModelLoaded or ResumeUpdate later flushes what was parked. Parse prefers a
 * registered source's text over GetFileContent, and removes the file from the model when the
 * ignore parameter matches. Failed parses are retried with a growing delay, up to three tries in
 * all.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.Contracts {
	public abstract class KrlModelManagerBase : KrlModelSourceManager, IKrlModelManager {
		
		public abstract ILazyLoadingModel GetModel( string filePath );
		public abstract IKrlModule GetModule( string filePath );
		
		public event EventHandler< ModelChangedEventArgs > ModelChanged;
		
		public bool SupportIgnoreKrlModelParameter { get; set; } = true;
		
		/// <summary>
		/// Suppression is keyed by the model object, not the path, so it pauses every path whose
		/// GetModel returns that same model. Only UpdateAsync checks the flag, so the synchronous
		/// Update still parses.
		/// </summary>
		public void SuppressUpdate( string path ) {
			if( this.Contains( path ) ) {
				ILazyLoadingModel model = this.GetModel( path );
				this.suppressedUpdates[ model ] = true;
			}
		}
		
		/// <summary>
		/// Clearing the flag lets later UpdateAsync calls queue directly. RunOutstandingUpdates
		/// then queues every job stored for this model.
		/// </summary>
		public void ResumeUpdate( string path ) {
			if( this.Contains( path ) ) {
				ILazyLoadingModel model = this.GetModel( path );
				this.suppressedUpdates[ model ] = false;
				this.RunOutstandingUpdates( model );
			}
		}
		
		/// <summary>
		/// Parses on the calling thread, with no queue, suppression check or retry. Unlike
		/// UpdateAsync, it does not skip non-KRL or operate-module paths.
		/// </summary>
		public void Update( string path ) {
			ILazyLoadingModel model = this.GetModel( path );
			
			if( model != null ) {
				var args = new ParserArguments {
					Path = path,
					Model = model.Model,
					Culture = Thread.CurrentThread.CurrentUICulture
				};
				
				this.Parse( args );
			}
		}
		
		protected ParserQueue ParserQueue {
			get { return this.parserQueue; }
		}
		
		/// <summary>
		/// Returns whether to retry. Parse increments Tries before each attempt, so after failures
		/// with Tries 1 and 2 it retries (both are less than 3), and at Tries 3 it gives up.
		/// </summary>
		protected virtual bool OnParserError( ParserArguments args, Exception exception ) {
			return args.Tries < KrlModelManagerBase.maxUpdateTries;
		}
		
		protected virtual void OnParserSuccess( ParserArguments args ) {
			var model = args.Model;
			
			IKrlModelSource source;
			
			if( model != null && this.TryGetSource( args.Path, out source ) ) {
				source.UpdateComplete( (KrlModel) model );
			}
		}

		protected override void OnSourceChanged( object sender, EventArgs e ) {
			var source = sender as IKrlModelSource;
			
			if( source != null && this.Contains( source.FilePath ) ) {
				this.UpdateAsync( source.FilePath );
			}
		}
		
		protected virtual void RaiseModelChanged( ModelChangedEventArgs e ) {
			// Reading the delegate once means a handler that unsubscribes on another thread
			// between the check and the call cannot cause a NullReferenceException.
			var handler = Volatile.Read( ref this.ModelChanged );
	        
	        if( handler != null ) {
	            handler( this, e );
	        }
		}
		
		protected virtual void UpdateAsync( string path ) {
			if( !path.IsKrlFile() || Interfaces.SystemModule.IsOperate( path ) )
				return;
			
			ILazyLoadingModel model = this.GetModel( path );
			
			if( model != null ) {
				var args = new ParserArguments {
					Path = path,
					Model = model.Model,
					Culture = Thread.CurrentThread.CurrentUICulture
				};
				
				// An unloaded model parks the job. AddOutstandingJob registers a load callback
				// that runs it later.
				if( model.IsLoaded ) {
            		
            		if( this.suppressedUpdates.ContainsKey( model ) &&
						this.suppressedUpdates[ model ] ) {
						this.AddOutstandingJob( model, args );
					}
            		
            		else {
            			this.ParserQueue.RunAsync( this.Parse, args, this.OnParseCompleted );
            		}
				}
				
				else {
					this.AddOutstandingJob( model, args );
				}
			}
		}
		
		/// <summary>
		/// Parked jobs per model, waiting for a load or a resume. RunOutstandingUpdates removes the
		/// entry when it flushes.
		/// </summary>
		private readonly Dictionary< ILazyLoadingModel, IList< ParserArguments > > outstandingUpdates = new Dictionary< ILazyLoadingModel, IList< ParserArguments > >();
		private readonly ParserQueue parserQueue = new ParserQueue();
		private readonly Dictionary< ILazyLoadingModel, bool > suppressedUpdates = new Dictionary< ILazyLoadingModel, bool >();
		const int maxUpdateTries = 3;
		
		private void AddOutstandingJob( ILazyLoadingModel model, ParserArguments args ) {
			IList< ParserArguments > outstanding;
			
			// The load callback is registered only when a model's first job is parked, so one load
			// triggers one flush.
			if( !this.outstandingUpdates.TryGetValue( model, out outstanding ) ) {
				model.RegisterLoadedCallback( this.OnModelLoaded, null );
				outstanding = new List< ParserArguments >();
				this.outstandingUpdates[ model ] = outstanding;
			}
			
			// many UI callbacks are run multiple times and will try to
			// register multiple callbacks.
			
			if( !outstanding.Contains( args ) ) {
				outstanding.Add( args );
			}
		}
		
		private void OnModelLoaded( ILazyLoadingModel lazyLoading, object userState ) {
			this.RunOutstandingUpdates( lazyLoading );
		}
		
		private void OnParseCompleted( ParserArguments result, Exception error ) {
			if( error == null ) {
				this.OnParserSuccess( result );
			}
			
			else if( this.OnParserError( result, error ) ) {
				// The delay grows with the attempts: 50 ms after the first failure, 100 ms after
				// the second. It blocks the thread running this completion callback.
				Thread.Sleep( result.Tries * 50 );
				this.ParserQueue.RunAsync( this.Parse, result, this.OnParseCompleted );
			}
		}
		
		private bool IsIgnored( bool supportIgnoreKrlModelParameter, string fileContent ) {
			
			if( !supportIgnoreKrlModelParameter )
				return false;
			
			return KrlModelIgnoreParameter.ModuleIgnored( fileContent );
		}
		
		private ParserArguments Parse( ParserArguments args ) {
			if( args.Culture != null ) {
                // Parse may run on a queue worker thread, so the culture captured on the caller is
                // applied here.
                Thread.CurrentThread.CurrentUICulture = args.Culture;
                Thread.CurrentThread.CurrentCulture = args.Culture;
            }
			
			string path = args.Path;
			// Counts every attempt, the first included, which OnParserError's limit relies on.
			args.Tries++;
			IKrlModelSource source;
			
			// A registered source's text takes precedence over content fetched through
			// GetFileContent.
			if( this.TryGetSource( path, out source ) ) {
				string text = source.Text;
				
				if( this.IsIgnored( this.SupportIgnoreKrlModelParameter, text ) ) {
					args.Model.Remove( path );
				}
				
				else {
					args.Model.Parse( path, text );
				}
				
				return args;
			}
			
			string fileContent = this.GetFileContent( args );
			
			if( fileContent != null ) {
				if( this.IsIgnored( this.SupportIgnoreKrlModelParameter, fileContent ) ) {
					args.Model.Remove( path );
				}
				
				else
					args.Model.Parse( path, fileContent );
			}
			
			else {
				// Neither a source nor file content exists; the subclass decides how to handle it.
				this.OnMissingContent( args );
			}
			
			return args;
		}
		
		private void RunOutstandingUpdates( ILazyLoadingModel lazyLoading ) {
			IList< ParserArguments > paths;
			
			if( this.outstandingUpdates.TryGetValue( lazyLoading, out paths ) ) {
				// The entry is removed before queuing, so an UpdateAsync during the flush starts a
				// fresh list and registers a new load callback.
				this.outstandingUpdates.Remove( lazyLoading );
				
				foreach( ParserArguments args in paths ) {
					this.ParserQueue.RunAsync( this.Parse, args, this.OnParseCompleted );
				}
			}
		}
		
		protected abstract string GetFileContent( ParserArguments args );
		
		protected abstract void OnMissingContent( ParserArguments args );
		
		public abstract bool Contains( string path );
		
		public abstract bool Remove( string path );
	}
}
