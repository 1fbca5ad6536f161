using JetBrains.Annotations;

namespace BelneVel.CodeGeneration
{
    /// <summary>
    /// Rueckgabewert des Dienstes GetDynamicProperty
    /// </summary>
    /// <typeparam name="T">Rueckgabetyp</typeparam>
    public interface IDynamicProperty<T>
    {
        /// <summary>
        /// Goto: IBaseQueries.GetDynamicProperty
        /// </summary>
        bool Exists { get; }

        /// <summary>
        /// Goto: IBaseQueries.GetDynamicProperty
        /// </summary>

        [CanBeNull]
        T DomainValue { get; }
	}
}
