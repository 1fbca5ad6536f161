namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Handed to <see cref="CompositeExtensions.CanRemove(IComposite, IObject, CanResult)"/> by callers that ask whether a child may be removed.
	/// </summary>
	public class CanResult
	{
	}
}
