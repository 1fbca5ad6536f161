/*
 * Top-level container pairing a caption with lists of input and output bundles; replacing any of
 * them raises PropertyChanged through ItemBase.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BelneVel.Controls.ByteArea
{
	public class ByteAreas : ItemBase
	{
		private string caption;
		private IList<ByteAreaBundle> inputs;
		private IList<ByteAreaBundle> outputs;

		public ByteAreas()
		{
			this.caption = null;
			this.inputs = new ObservableCollection<ByteAreaBundle>();
			this.outputs = new ObservableCollection<ByteAreaBundle>();
		}

		/// <summary>
		/// Stores the given lists as they are, without copying them or raising notifications, so
		/// null lists stay null.
		/// </summary>
		public ByteAreas(string caption, IList<ByteAreaBundle> inputs, IList<ByteAreaBundle> outputs)
		{
			this.caption = caption;
			this.inputs = inputs;
			this.outputs = outputs;
		}

		public string Caption
		{
			get { return this.caption; }
			set { this.SetReferenceProperty(ref this.caption, value, () => Caption); }
		}

		public IList<ByteAreaBundle> Inputs
		{
			get { return this.inputs; }
			set { this.SetReferenceProperty(ref this.inputs, value, () => Inputs); }
		}

		public IList<ByteAreaBundle> Outputs
		{
			get { return this.outputs; }
			set { this.SetReferenceProperty(ref this.outputs, value, () => Outputs); }
		}
	}
}
