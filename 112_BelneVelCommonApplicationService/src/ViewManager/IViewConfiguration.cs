namespace BelneVel.Common.ApplicationServices.ViewManager
{
	/// <summary>
	/// Configuration of a view managed by the view manager.
	/// </summary>
	public interface IViewConfiguration
	{
		string ViewSystemName { get; }
	}
}
