using JetBrains.Annotations;

namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// Schnittstelle zum Bereitsteller der Transformer.
	/// </summary>
	public interface ITargetProvider
	{
		/// <summary>
		/// Gets eine neue Zieleinheit
		/// </summary>
        [NotNull]
        ITarget Target { get; }
	}
}
