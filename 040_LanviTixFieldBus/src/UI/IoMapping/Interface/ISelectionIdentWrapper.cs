namespace LanviTix.FieldBus.UI.IoMapping.Interface
{
	/// <summary>
	/// Interface for io-mapping view depending selection wrappers. Each selection object in context has ident in VC-Document, since selection is
	/// done on all levels.
	/// </summary>
	public interface ISelectionIdentWrapper
	{
		/// <summary>
		/// Gets the selection identification.
		/// </summary>
		/// <value>
		/// The selection identification.
		/// </value>
		string SelectionIdentification { get; }
	}

	/// <summary>
	/// Interface for io-mapping view depending selection wrappers. Each selection object in context has ident in VC-Document, since selection is
	/// done on all levels. Selections are built hierarchical and therefore has parent, so a controller with that is selected etc. is chained to
	/// the parent.
	/// </summary>
	public interface ISelectionWrapper<out T> : ISelectionIdentWrapper where T : ISelectionIdentWrapper
	{
		/// <summary>
		/// Gets the parent identifier.
		/// </summary>
		/// <value>
		/// The parent identifier.
		/// </value>
		string ParentId { get; }

		/// <summary>
		/// Gets the selection object.
		/// </summary>
		/// <value>
		/// The selection object.
		/// </value>
		T SelectionObject { get; }
	}
}
