/*
 * Holds one string constant, the header text of the parameters fold.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation
{
    public static class KrlContract
    {
        public const string HiddenParametersFold = "Parameters ;%{h}";
    }
}
