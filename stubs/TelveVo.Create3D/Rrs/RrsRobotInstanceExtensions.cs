// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    /// <summary>The host API's other form of the instance reset (by-reference results).</summary>
    public static class RrsRobotInstanceExtensions
    {
        public static void Reset(this IRrsRobotInstance instance, int resetLevel, ref int parentInstanceId, ref int result)
        {
            instance.Reset(resetLevel, out parentInstanceId, out result);
        }
    }
}
