using System.ComponentModel;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A lexicon the solution uses was not found; a handler may name another path or cancel.
	/// </summary>
	public class MissingLexiconEventArgs : CancelEventArgs
	{
		public MissingLexiconEventArgs(string lexiconName, string lexiconPath)
		{
			this.LexiconName = lexiconName;
			this.LexiconPath = lexiconPath;
		}

		public string LexiconName { get; }
		public string LexiconPath { get; }
		public string AlternativeLexiconPath { get; set; }
	}
}
