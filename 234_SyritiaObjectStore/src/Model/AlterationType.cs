/*
 * Names the kinds of change an object can undergo; some members are aliases with the same value.
 */
namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// What happened to an object.
	/// </summary>
	public enum AlterationType
	{
		Alteration,
		/// <summary>
		/// Modified equals Alteration (0), so Set continues from it as 1, not 2.
		/// </summary>
		Modified = Alteration,
		Set,
		Update,
		Updated,
		AttributeChanged,
		ContentChanged,
		ContentsAppended,
		DynamicPropertiesChanged,
		Deletion,
		Delete,
		Deleted,
		DeleteIdentification,
		ObjectDeleted,
		ObjectRemoved,
		Removed,
	}
}
