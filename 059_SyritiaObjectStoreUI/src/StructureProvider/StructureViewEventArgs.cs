using System;

namespace Syritia.ObjectStoreUI.StructureProvider
{
	/// <summary>
	/// Carries a node's tag object together with its selection and check state at the time of the
	/// event.
	/// </summary>
	public class StructureViewEventArgs : EventArgs
	{
		#region private members

		private object tagObject;
		private bool isChecked;
		private bool isSelected;

		#endregion

		#region constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="tagObject">object associated with node</param>
		/// <param name="isSelected">is selected in control</param>
		/// <param name="isChecked">checkbox checked</param>
		public StructureViewEventArgs(object tagObject, bool isSelected, bool isChecked)
		{
			this.tagObject = tagObject;
			this.isChecked = isChecked;
			this.isSelected = isSelected;
		}

		public override string ToString()
		{
			return string.Format("{0}; Selected={1}; Ckecked={2}", tagObject, isSelected, isChecked);
		}

		#endregion

		#region public members

		public bool IsChecked
		{
			get { return isChecked; }
		}

		/// <summary>
		/// Property name is part of the public surface; renaming it breaks callers.
		/// </summary>
		public bool Isselected
		{
			get { return isSelected; }
		}

		/// <summary>
		/// object associated with node
		/// </summary>
		public object TagObject
		{
			get { return tagObject; }
		}

		#endregion
	}
}
