/*
 * Describes the KRL TOOL_OBJECT_T structure: a name declared as CHAR[24], a FRAME held as
 * KrlFrame, and the IPO_M_T enum held as a nullable KrlIpoM.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    [Implementation(typeof (KrlToolObject))]
    [KrlTypeName("TOOL_OBJECT_T", Declaration = "STRUC TOOL_OBJECT_T CHAR Name[24],FRAME Data,IPO_M_T Type")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Interface naming pattern.")]
    public interface IKrlToolObject : IKrlStruct, 
            IEnumerable<KeyValuePair<string, object>>
    {
        string Name { get; set; }
        KrlFrame Data { get; set; }
        KrlIpoM? Type { get; set; }
    }
}
