/*
 * Lexicon event data; LexiconName is null when Lexicon is null.
 */
using System;

namespace Syritia.ObjectStore.Model
{
	public class LexiconEventArgs : EventArgs
	{
		public LexiconEventArgs(ILexicon lexicon)
		{
			this.Lexicon = lexicon;
		}

		public ILexicon Lexicon { get; }
		public string LexiconName => this.Lexicon?.Name;
	}
}
