/*
 * A named, classified signal inside one ByteArea. The owner is fixed at construction, while the
 * name, class and editable flag notify on change through ItemBase.
 */
using System.Linq.Expressions;

namespace BelneVel.Controls.ByteArea
{
	public class Signal : ItemBase
	{
		private readonly ByteArea owner;
		private string name;
		private SignalClass signalClass;
		private bool editable;

		/// <summary>
		/// Leaves the name null, SignalClass at its default value and Editable false.
		/// </summary>
		public Signal(ByteArea owner)
		{
			this.owner = owner;
		}

		public Signal(string name, SignalClass signalClass, bool editable, ByteArea owner)
		{
			this.name = name;
			this.signalClass = signalClass;
			this.editable = editable;
			this.owner = owner;
		}

		public virtual string Name
		{
			get { return this.name; }
			set { this.SetReferenceProperty(ref this.name, value, () => Name); }
		}

		public virtual SignalClass SignalClass
		{
			get { return this.signalClass; }
			set { this.SetValueProperty(ref this.signalClass, value, () => this.SignalClass); }
		}

		public virtual bool Editable
		{
			get { return this.editable; }
			set { this.SetValueProperty(ref this.editable, value, () => Editable); }
		}

		public virtual ByteArea Owner
		{
			get { return this.owner; }
		}

		public virtual object Tag { get; set; }

		/// <summary>
		/// Formats as the name followed by the class in parentheses, for example "Start (Digital)".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} ({1})", this.name, this.signalClass);
		}
	}
}
