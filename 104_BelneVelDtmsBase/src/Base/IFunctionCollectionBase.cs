/*
 * A list of UserFunction entries that builds a Functions object for a DTM, menu entry and
 * operation phase; id is passed by ref, so the caller sees any change.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.DTMFunctionsSchema;

namespace BelneVel.Dtms.Base.Base
{
    public interface IFunctionCollectionBase : IList<UserFunction>
    {
        Functions CreateFunctions(IDtmBase dtm, UserFunction menuEntry, OperationPhases phase, ref int id);
    }
}
