// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    /// <summary>How the position of an RRS target is given (RRS protocol numbers).</summary>
    public static class RrsTargetType
    {
        public const int AbsoluteWrtObject = 0;

        public const int RelativeWrtObject = 1;

        public const int RelativeWrtLast = 2;
    }
}
