using System.Collections.Generic;

namespace BelneVel.Dtms.EtherCat.Ctk
{
	/// <summary>
	/// The notification codes the engine reported to one communication DTM, by source
	/// (1: ENI engine, 2: core), in the order they came; cleared when the messages are reset.
	/// </summary>
	internal class EcErrorStates
	{
		private readonly List<KeyValuePair<int, int>> states = new List<KeyValuePair<int, int>>();

		/// <summary>
		/// Records a code of a source.
		/// </summary>
		public void Handle(int source, int code)
		{
			this.states.Add(new KeyValuePair<int, int>(source, code));
		}

		/// <summary>
		/// Whether a source reported the code since the last <see cref="Clear"/>.
		/// </summary>
		public bool Contains(int source, int code)
		{
			return this.states.Contains(new KeyValuePair<int, int>(source, code));
		}

		/// <summary>
		/// The recorded codes, oldest first.
		/// </summary>
		public IList<KeyValuePair<int, int>> States
		{
			get { return this.states.AsReadOnly(); }
		}

		public void Clear()
		{
			this.states.Clear();
		}
	}
}
