using System;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    /// <summary>
    /// A non typed krl array (e.g. ARRAY[4] OF INT This is necessary to handle, when 
    /// we have structures or arrays which have simple or complex variables as members.
    /// For those cases a general array class is useful.
    /// </summary>
    public interface INonGenericKrlArray : IKrlVariable
    {
        /// <summary>
        /// Length is the total element count, and IndexLengths holds the size of each dimension.
        /// </summary>
        int Length { get; }
        int[] IndexLengths { get; }

        object GetValueAt(params int[] indices);

        System.Type GetArrayType();
    }
}
