/*
 * Describes a run of bits in a byte-addressed area: its bit offset and length, display brushes,
 * selection flags and a list of signals. Every setter goes through ItemBase, so PropertyChanged is
 * raised only when a new value is actually stored. Address is derived rather than stored. The
 * Offset, Length and CustomAddress setters re-announce Address when their set call reports a
 * change, so bound views refresh the label. Each signal a constructor creates gets this area as
 * its owner. SignalChanged lets listeners hear signal edits raised through OnSignalChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows.Media;

namespace BelneVel.Controls.ByteArea
{
	public class ByteArea : ItemBase
	{
		/// <summary>
		/// Readonly and exposed without a setter, so the same collection object stays in use for
		/// the area's whole lifetime; callers add or remove signals through Signals.
		/// </summary>
		private readonly ObservableCollection<Signal> signals;
		/// <summary>
		/// A bit offset, not a byte offset; Address splits it into a byte index and a bit number.
		/// </summary>
		private long offset;
		private long length;
		private bool isSelected;
		private bool selectable;
		private Brush background;
		private Brush foreground;
		private double opacity;
		private ByteAreaType type;
		private string customAddress;

		/// <summary>
		/// Starts as a one-bit area at bit 0 with no signals.
		/// </summary>
		public ByteArea()
		{
			this.offset = 0;
			this.length = 1;
			this.isSelected = false;
			this.selectable = true;
			this.background = new SolidColorBrush(Colors.Orange);
			this.foreground = new SolidColorBrush(Colors.Black);
			this.opacity = 1;
			this.type = ByteAreaType.Default;
			this.signals = new ObservableCollection<Signal>();
			this.customAddress = null;
		}

		public ByteArea(long offset, long length, string name, SignalClass signalClass)
		{
			this.offset = offset;
			this.length = length;
			this.isSelected = false;
			this.selectable = true;
			this.background = new SolidColorBrush(Colors.Orange);
			this.foreground = new SolidColorBrush(Colors.Black);
			this.opacity = 1;
			this.type = ByteAreaType.Default;
			this.signals = new ObservableCollection<Signal>();
			this.signals.Add(new Signal(name, signalClass, true, this));
			this.customAddress = null;
		}

		/// <summary>
		/// Creates one editable signal per name. A length of one bit or less gives
		/// SignalClass.Unknown, and longer areas give SignalClass.Digital. With no names the area
		/// has no signals.
		/// </summary>
		public ByteArea(long offset, long length, params string[] names)
		{
			this.offset = offset;
			this.length = length;
			this.isSelected = false;
			this.selectable = true;
			this.background = new SolidColorBrush(Colors.Orange);
			this.foreground = new SolidColorBrush(Colors.Black);
			this.opacity = 1;
			this.type = ByteAreaType.Default;
			this.signals = new ObservableCollection<Signal>();

			foreach (string name in names)
			{
				this.signals.Add(length <= 1 ? new Signal(name, SignalClass.Unknown, true, this) : new Signal(name, SignalClass.Digital, true, this));
			}

			this.customAddress = null;
		}

		public event EventHandler<ItemChangedEventArgs<Signal>> SignalChanged;

		public virtual long Offset
		{
			get { return this.offset; }

			set
			{
				// Address depends on the offset, so it is re-announced only when the offset really
				// changed.
				if (this.SetValueProperty(ref this.offset, value, () => Offset))
					FirePropertyChanged(() => Address);
			}
		}

		public virtual long Length
		{
			get { return this.length; }

			set
			{
				if (this.SetValueProperty(ref this.length, value, () => Length))
					FirePropertyChanged(() => Address);
			}
		}

		public virtual bool IsSelected
		{
			get { return this.isSelected; }
			set { this.SetValueProperty(ref this.isSelected, value, () => IsSelected); }
		}

		public virtual bool Selectable
		{
			get { return this.selectable; }
			set { this.SetValueProperty(ref this.selectable, value, () => Selectable); }
		}

		public virtual Brush Background
		{
			get { return this.background; }
			set { this.SetReferenceProperty(ref this.background, value, () => Background); }
		}

		public virtual Brush Foreground
		{
			get { return this.foreground; }
			set { this.SetReferenceProperty(ref this.foreground, value, () => Foreground); }
		}

		public virtual double Opacity
		{
			get { return this.opacity; }
			set { this.SetValueProperty(ref this.opacity, value, () => Opacity); }
		}

		public virtual string CustomAddress
		{
			get { return this.customAddress; }

			set
			{
				if (this.SetReferenceProperty(ref this.customAddress, value, () => CustomAddress))
					FirePropertyChanged(() => Address);
			}
		}

		public virtual string Address
		{
			get
			{
				// A non-empty custom address overrides the computed one; null or empty falls back
				// to the offset.
				if (!string.IsNullOrEmpty(this.customAddress))
					return this.customAddress;

				// Example: offset 19 gives byte 2 (19 >> 3) and bit 3 (19 % 8), so with length 1
				// the result is "2.3".
				long byteIndex = this.offset >> 3;
				long bitNo = this.offset%8;

				// Only areas of at least eight bits that start on a byte boundary drop the bit
				// part. Offset 16 with length 8 gives "2", while offset 16 with length 4 gives
				// "2.0".
				if (this.length >= 8 && bitNo == 0)
					return byteIndex.ToString(CultureInfo.InvariantCulture);

				return byteIndex.ToString() + "." + bitNo.ToString();
			}
		}

		public virtual ByteAreaType Type
		{
			get { return this.type; }
			set { this.SetValueProperty(ref this.type, value, () => Type); }
		}

		public virtual IList<Signal> Signals
		{
			get { return this.signals; }
		}

		public virtual object Tag { get; set; }

		public override string ToString()
		{
			return string.Format("Offset: {0}, Length: {1}, Selectable: {2}, IsSelected: {3}, Signals: {4}", Offset, Length, Selectable, IsSelected, Signals.Count);
		}

		/// <summary>
		/// Copies the delegate to a local before the null check, so an unsubscribe between the
		/// check and the call cannot leave a null handler.
		/// </summary>
		internal virtual void OnSignalChanged(ItemChangedEventArgs<Signal> e)
		{
			EventHandler<ItemChangedEventArgs<Signal>> handler = SignalChanged;
			if (handler != null) handler(this, e);
		}
	}
}
