namespace Syritia.ObjectStore.Model
{
	public interface IProject : IRoot
	{
		/// <summary>Raised after an object of the project changed.</summary>
		event System.EventHandler<ObjectChangedEventArgs> ObjectChanged;
	}
}
