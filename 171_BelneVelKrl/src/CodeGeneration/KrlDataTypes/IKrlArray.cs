/*
 * Typed KRL array. T must derive from KrlVariableBaseClass and have a parameterless constructor.
 */
namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public interface IKrlArray<T> : INonGenericKrlArray, System.Collections.Generic.IEnumerable<T>
                                    where T : KrlVariableBaseClass, new()
    {
        T TypeDefiningElement { get; set; }

        T this[int i] { get; set; }

        T this[int index1, int index2] { get; set; }

        T this[int index1, int index2, int index3] { get; set; }

        /// <summary>
        /// Calls with one to three indices bind to the fixed-rank indexers above. This indexer is
        /// chosen only for zero or four or more indices, or for an explicit int array.
        /// </summary>
        T this[params int[] indices] { get; set; }
    }
}
