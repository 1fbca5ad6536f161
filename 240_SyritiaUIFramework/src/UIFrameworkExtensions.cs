using System;

namespace Syritia.UIFramework
{
    /// <summary>
    /// Shorter forms of the UI framework's calls.
    /// </summary>
    public static class UIFrameworkExtensions
    {
        /// <summary>
        /// Jumps to the target without a tag.
        /// </summary>
        public static void Jump(this IUIFramework uiFramework, Uri target)
        {
            uiFramework.Jump(target, null);
        }
    }
}
