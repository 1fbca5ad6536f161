/*
 * Groups byte areas for one display unit under a main caption plus left and right captions. It
 * holds four lists: left items, right items, overlaid left items and overlaid right items. The
 * constructor starts every list as an empty ObservableCollection, so adding or removing items
 * raises collection notifications. Replacing a whole list through a setter raises PropertyChanged
 * for that list property instead.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace BelneVel.Controls.ByteArea
{
	public class ByteAreaBundle : ItemBase
	{
		/// <summary>
		/// The captions start null because the constructor does not set them.
		/// </summary>
		private string caption;
		private string leftCaption;
		private string rightCaption;
		private IList<ByteArea> leftItems;
		private IList<ByteArea> rightItems;
		private IList<ByteArea> overlaidLeftItems;
		private IList<ByteArea> overlaidRightItems;

		public ByteAreaBundle()
		{
			this.leftItems = new ObservableCollection<ByteArea>();
			this.rightItems = new ObservableCollection<ByteArea>();
			this.overlaidLeftItems = new ObservableCollection<ByteArea>();
			this.overlaidRightItems = new ObservableCollection<ByteArea>();
		}

		public string Caption
		{
			get { return this.caption; }
			set { this.SetReferenceProperty(ref this.caption, value, () => Caption); }
		}

		public string LeftCaption
		{
			get { return this.leftCaption; }
			set { this.SetReferenceProperty(ref this.leftCaption, value, () => LeftCaption); }
		}

		public string RightCaption
		{
			get { return this.rightCaption; }
			set { this.SetReferenceProperty(ref this.rightCaption, value, () => RightCaption); }
		}

		public IList<ByteArea> LeftItems
		{
			get { return this.leftItems; }
			// Any IList is accepted, including null; SetReferenceProperty notifies only when the
			// new reference differs from the current one.
			set { this.SetReferenceProperty(ref this.leftItems, value, () => LeftItems); }
		}

		public IList<ByteArea> RightItems
		{
			get { return this.rightItems; }
			set { this.SetReferenceProperty(ref this.rightItems, value, () => RightItems); }
		}

		public IList<ByteArea> OverlaidLeftItems
		{
			get { return this.overlaidLeftItems; }
			set { this.SetReferenceProperty(ref this.overlaidLeftItems, value, () => OverlaidLeftItems); }
		}

		public IList<ByteArea> OverlaidRightItems
		{
			get { return this.overlaidRightItems; }
			set { this.SetReferenceProperty(ref this.overlaidRightItems, value, () => OverlaidRightItems); }
		}

		public object Tag { get; set; }
	}
}
