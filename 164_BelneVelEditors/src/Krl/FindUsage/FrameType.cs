/*
 * Frame kinds, tool or base; Unknown is explicitly zero, the default.
 */
namespace BelneVel.Editors.Krl.FindUsage
{
    internal enum FrameType
    {
        Unknown = 0,
        Tool,
        Base
    }
}
