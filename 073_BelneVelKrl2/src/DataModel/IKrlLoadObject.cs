/*
 * Describes the KRL LOAD_OBJECT_T structure: a name declared as CHAR[24], a LOAD record held as
 * KrlLoad, and the enum components LDD_MODE_T and LDD_RESULT_T, both held as nullable values.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    [Implementation(typeof (KrlLoadObject))]
    [KrlTypeName("LOAD_OBJECT_T", Declaration = "STRUC LOAD_OBJECT_T CHAR Name[24],LOAD Data,LDD_MODE_T Type,LDD_RESULT_T Result")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Interface naming pattern.")]
    public interface IKrlLoadObject : IKrlStruct,
            IEnumerable<KeyValuePair<string, object>>
    {
        string Name { get; set; }
        KrlLoad Data { get; set; }
        KrlLddMode? Type { get; set; }
        KrlLddResult? Result { get; set; }
    }
}
