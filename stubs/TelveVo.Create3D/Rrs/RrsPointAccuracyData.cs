// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    /// <summary>The accuracy a motion target is approached with.</summary>
    public class RrsPointAccuracyData
    {
        public AccuracyMethod AccuracyType { get; set; }

        public double AccuracyValue { get; set; }
    }
}
