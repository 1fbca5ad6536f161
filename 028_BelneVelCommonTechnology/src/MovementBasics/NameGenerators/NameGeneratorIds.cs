/*
 * Keys under which display name generators and their shared names are kept in
 * DisplayNameGenerator. HelpPoint and Point are read by the auxiliary point and point generators'
 * GetCurrentDisplayName.
 */
namespace BelneVel.Common.Technology.MovementBasics.NameGenerators
{
    /// <summary>
    /// a few unique ids
    /// </summary>
    public class NameGeneratorIds
    {
        public const string HelpPoint = "HelpPoint";
        public const string Point = "Point";
        public const string FrameData = "FrameData";
        public const string MovementData = "MovementData";
    }

}
