using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    /// <summary>
    /// Helper delegate type 
    /// </summary>
    /// <param name="sender">The sender</param>
    /// <param name="args">The args</param>
    [ExcludeFromAutomaticTest]
    public delegate void EditorClosedEventHandler(object sender, EditorClosedEventArgs args);
}
