/*
 * Carries the point name, target file and silent flag for a touch-up.
 */
namespace BelneVel.EditorsAdapter.Commands
{
    public class TouchUpParameters
    {
        public bool Silent { get; set; }
        public string PointName { get; set; }
        public string FileName { get; set; }
    }
}
