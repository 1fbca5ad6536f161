using Northwoods.GoXam.Model;

namespace BelneVel.KrcOnline.CellDefinitionEditor.ViewModel
{
    /// <summary>
    /// Base class for the nodes of the cell definition graph.
    /// </summary>
    public abstract class NodeViewModel : GraphModelNodeData<string>
    {
        #region constructors

        /// <summary>
        /// Creates a <see cref="NodeViewModel"/> with the specified <paramref name="parent"/>.
        /// </summary>
        /// <param name="parent">The parent.</param>
        protected NodeViewModel(OnlineCellDefinitionViewModel parent)
        {
            // There is no null check here, so a node can exist without a Parent. Node keys are
            // strings, matched against cell and device ids in the owning graph model.
            this.Parent = parent;
        }
        #endregion constructors

        #region properties

        /// <summary>
		/// Gets or sets the <see cref="Description"/> property
		/// </summary>
		public string Description { get; set; }

        /// <summary>
		/// Gets or sets the <see cref="Parent"/> property
		/// </summary>
		public OnlineCellDefinitionViewModel Parent { get; set; }

		#endregion properties
    }
}
