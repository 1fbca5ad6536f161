/*
 * Typed view of the BASE_OBJECT_T structure named in its attributes: a name, a FRAME and a
 * nullable IPO_M_T value. It can also be enumerated as name and value pairs.
 */
using System.Collections.Generic;

namespace BelneVel.Krl2.DataModel
{
  [Implementation(typeof(KrlBaseObject))]
  [KrlTypeName("BASE_OBJECT_T", Declaration = "STRUC BASE_OBJECT_T CHAR Name[24],FRAME Data,IPO_M_T Type")]
  public interface IKrlBaseObject : IKrlStruct, IEnumerable<KeyValuePair<string, object>>
  {
    string Name { get; set; }

    KrlFrame Data { get; set; }

    KrlIpoM? Type { get; set; }
  }
}
