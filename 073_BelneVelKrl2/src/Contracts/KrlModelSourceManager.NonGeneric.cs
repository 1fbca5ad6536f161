/*
 * Keeps a lock-guarded map from lower-cased file path to text source, so lookups ignore case. The
 * subclass's OnSourceChanged is subscribed to each source's Changed event only while that source
 * is registered. Paths that SystemModule.IsOperate accepts are silently skipped by register and
 * unregister.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.Contracts {
	public abstract class KrlModelSourceManager : IKrlModelSourceManager  {
		
		public virtual void RegisterSource( string filePath, IKrlModelSource source ) {
			
			if( SystemModule.IsOperate( filePath ) )
				return;
			
			lock( this.sourceLock ) {
				string lowerPath = filePath.ToLowerInvariant();
				
				// Paths differing only in case count as duplicates and throw.
				if( this.sources.ContainsKey( lowerPath ) ) {
					throw new InvalidOperationException( string.Format( "There is already a source registered for the path {0}", filePath ) );
				}
				
				this.sources[ lowerPath ] = source;
				source.Changed += this.OnSourceChanged;
			}
		}
		
		public virtual IKrlModelSource UnregisterSource( string filePath ) {
			
			if( SystemModule.IsOperate( filePath ) )
				return null;
			
			lock( this.sourceLock ) {
				IKrlModelSource source;
				string lowerPath = filePath.ToLowerInvariant();
				
				if( this.sources.TryGetValue( lowerPath, out source ) ) {
					// Unsubscribing stops a removed source from still triggering model updates.
					source.Changed -= this.OnSourceChanged;
					this.sources.Remove( lowerPath );
					return source;
				}
			}
			
			return null;
		}

		protected void ClearSources()
		{
			lock( this.sourceLock ) {
				// Every source is unsubscribed before the map is emptied, for the same reason.
				foreach( IKrlModelSource source in sources.Values ) {
					source.Changed -= this.OnSourceChanged;
				}
				this.sources.Clear();
			}
		}
		
		protected bool TryGetSource( string path, out IKrlModelSource source ) {
			lock( this.sourceLock ) {
				return this.sources.TryGetValue( path.ToLowerInvariant(), out source );
			}
		}
		
		protected abstract void OnSourceChanged( object sender, EventArgs e );
		
		private readonly object sourceLock = new object();
		private readonly Dictionary< string, IKrlModelSource > sources = new Dictionary< string, IKrlModelSource >();
	}

}
