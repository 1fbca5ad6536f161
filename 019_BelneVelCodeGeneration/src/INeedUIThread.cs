namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// Marks a target that must be built and disposed on the UI thread.
	/// </summary>
	public interface INeedUIThread
	{
	}
}
