namespace Syritia.ObjectStore.Model
{
	public interface IProject : IRoot
	{
	}
}
