/*
 * Chooses between two directory providers for each file path and remembers the session it last
 * opened. CreateSession asks the DataSourceSwitch which provider handles the path, lets that
 * provider open the session, and stores it as CurrentSession.
 */
using BelneVel.EditorsAdapter.Common.Documents;

namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
	public class CombinedMadaDirectoryProvider : IMadaDirectoryProvider
	{
		private readonly DataSourceSwitch<IMadaDirectoryProvider> sourceSwitch;

		public CombinedMadaDirectoryProvider(
			IMadaDirectoryProvider objectstoreMadaDirectoryProvider,
			IMadaDirectoryProvider repositoryMadaDirectoryProvider)
		{
			// Argument order is object store first and repository second; the switch decides which
			// one handles a path.
			this.sourceSwitch = new DataSourceSwitch<IMadaDirectoryProvider>(
				objectstoreMadaDirectoryProvider,
				repositoryMadaDirectoryProvider);
		}

		/// <summary>
		/// Null until CreateSession is first called, and each call replaces it without disposing
		/// the previous session.
		/// </summary>
		private IMadaDirectorySession currentSession;
		public IMadaDirectorySession CurrentSession
		{
			get { return this.currentSession; }
		}

		public IMadaDirectorySession CreateSession(string filePath)
		{
			this.currentSession = this.sourceSwitch
				.GetHandler(filePath)
				.CreateSession(filePath);

			return this.currentSession;
		}
	}
}
