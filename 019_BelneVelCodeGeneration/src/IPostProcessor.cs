namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// A interface for post processors to modify the final model with plugins.
	/// </summary>
	/// <typeparam name="T">Model type.</typeparam>
	public interface IPostProcessor<in T> where T : IPlatformModel
	{
		/// <summary>
		/// Post process of the model.
		/// </summary>
		/// <param name="model">Model of the plattform.</param>
		void PostProcess(T model);
	}
}
