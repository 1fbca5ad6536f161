using System.Collections.Generic;
using System.ComponentModel;

using BelneVel.Merge;
using BelneVel.Merge.UI;

namespace BelneVel.MergeComponent.Example
{
	/// <summary>
	/// Leaf sample node; its setters raise no PropertyChanged, only RaisePropertyChanged does.
	/// </summary>
	internal class ExampleMergeNode : IMergeNode, INotifyPropertyChanged
	{
		#region Constructors

		public ExampleMergeNode ()
		{
			// Starts explicitly unselected (false, not the undefined null) and visible.
			SourceSelected = false;
			IsVisible = true;
		}

		#endregion Constructors

		#region Events

		/// <summary>
		///   Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion Events

		#region Properties

		/// <summary>
		/// The parent source merge node.
		/// </summary>
		/// <value>The parent source merge node.</value>
		public IMergeNode Parent
		{
			// Always a root, so walking up the tree stops here.
			get { return null; }
		}

		/// <summary>
		///   Gets or sets the merge status.
		/// </summary>
		/// <value>The merge status of the merge node.</value>
		public MergeStatus MergeStatus { get; set; }

		/// <summary>
		///   Gets the name.
		/// </summary>
		/// <value>The name of the merge node.</value>
		public string Name
		{
			// Computed from MergeAction and whether MergeStatus is set, e.g. it ends in "HasStatus
			// = False" with no status; no change notification follows either property.
			get { return string.Format ("MergeAction = {0}, HasStatus = {1}", MergeAction, MergeStatus != null); }
		}

		/// <summary>
		///   Gets or sets the icon which should be shown with the name.
		/// </summary>
		/// <value>The icon which should be shown with the name.</value>
		public object Icon { get; set; }

		/// <summary>
		///   Gets a value indicating whether this instance has children.
		/// </summary>
		/// <value><see langword="true" /> if this instance has children; otherwise, <see langword="false" />.</value>
		public bool HasChildren
		{
			// HasChildren is always false and Children returns null rather than an empty
			// collection, so callers must check HasChildren first or handle null.
			get { return false; }
		}

		/// <summary>
		///   Gets the children.
		/// </summary>
		/// <value>The children.</value>
		public IReadOnlyCollection<IMergeNode> Children
		{
			get { return null; }
		}

		/// <summary>
		///   Gets or sets the merge action.
		/// </summary>
		/// <value>The merge action.</value>
		public MergeAction MergeAction { get; set; }

		/// <summary>
		///   Gets a value indicating whether the merge node is visible
		/// </summary>
		public bool IsVisible { get; set; }

		/// <summary>
		///   Gets or sets a value indicating whether the source of merge node selected.
		/// </summary>
		/// <value>
		///   <see langword="null" /> if the source selection is undefined, otherwise the value.
		/// </value>
		public bool? SourceSelected { get; set; }

		/// <summary>
		///   Gets a value indicating whether this instance is expanded.
		/// </summary>
		/// <value><see langword="true" /> if this instance is expanded; otherwise, <see langword="false" />.</value>
		public bool IsExpanded { get; set; }

		/// <summary>
		///   Gets or sets a value indicating whether merge node is selected.
		/// </summary>
		/// <value><see langword="true" /> if this instance is selected; otherwise, <see langword="false" />.</value>
		public bool IsSelected { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Raises the <see cref="PropertyChanged" /> event.
		/// </summary>
		/// <param name="e">
		///   The <see cref="PropertyChangedEventArgs" /> instance containing the event data.
		/// </param>
		protected virtual void RaisePropertyChanged (PropertyChangedEventArgs e)
		{
			// The ?. operator reads the event once; with no subscribers nothing is raised.
			PropertyChanged?.Invoke (this, e);
		}

		#endregion Methods
	}
}
