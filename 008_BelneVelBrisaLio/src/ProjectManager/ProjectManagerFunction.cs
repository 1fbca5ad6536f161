/*
 * Project manager functions with fixed values from zero to five.
 */
namespace BelneVel.BrisaLio.ProjectManager
{
    public enum ProjectManagerFunction
    {
        Recent=0,
        New=1,
        Open=2,
        Browse=3,
        NewFromTemplate=4,
        StartUP=5,
    }
}
