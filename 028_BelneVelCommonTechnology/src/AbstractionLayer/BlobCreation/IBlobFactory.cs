/*
 * Builds one blob from a list of statements, starting at startIndex, which defaults to zero.
 */
using System.Collections.Generic;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation
{
    public interface IBlobFactory
    {
        BlobBase GetBlob(List<Statement> statements, int startIndex = 0);
    }
}
