namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// Arguments of the creation of a new object.
	/// </summary>
	public class InitializeArgs
	{
		public static readonly InitializeArgs Default = new InitializeArgs();
	}
}
