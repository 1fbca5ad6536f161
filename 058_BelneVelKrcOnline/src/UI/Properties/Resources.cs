/*
 * Exposes the strings and images of the embedded resource set
 * "BelneVel.KrcOnline.UI.Properties.Resources" as static properties. Each property asks the shared
 * ResourceManager for its entry under the Culture set at that moment: images come from GetObject
 * and are cast, and strings come from GetString. No value is cached, so a change of Culture
 * applies from the next read on.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace BelneVel.KrcOnline.UI.Properties
{
    /// <summary>
    /// Strings and images of the deployment cards, looked up by name.
    /// </summary>
    public class Resources
    {
        /// <summary>
        /// Stays null until the first read of ResourceManager.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// Built on the first read and reused afterwards. The base name must match the name of the
        /// embedded resource in this assembly, or lookups cannot find their entries.
        /// </summary>
        public static ResourceManager ResourceManager => resourceMan ?? (resourceMan = new ResourceManager("BelneVel.KrcOnline.UI.Properties.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// While this is null, the manager uses the current UI culture of the calling thread.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// A missing entry gives null, and an entry that is not an Image makes the cast throw.
        /// </summary>
        public static Image CodeGeneration_Error_IR => (Image)ResourceManager.GetObject("CodeGeneration_Error_IR", Culture);

        public static Image CodeGeneration_Ready => (Image)ResourceManager.GetObject("CodeGeneration_Ready", Culture);

        public static Image DialogProblem => (Image)ResourceManager.GetObject("DialogProblem", Culture);

        public static Image DialogRobOK => (Image)ResourceManager.GetObject("DialogRobOK", Culture);

        public static Image DialogRobOldProgram => (Image)ResourceManager.GetObject("DialogRobOldProgram", Culture);

        public static Image DialogRobProblem => (Image)ResourceManager.GetObject("DialogRobProblem", Culture);

        public static Image DialogRobProgress => (Image)ResourceManager.GetObject("DialogRobProgress", Culture);

        /// <summary>
        /// GetString gives null when no string has this name.
        /// </summary>
        public static string ErrorIncompatibleDeviceTypes => ResourceManager.GetString("ErrorIncompatibleDeviceTypes", Culture);

        public static string ErrorIncompatibleDeviceTypesTitel => ResourceManager.GetString("ErrorIncompatibleDeviceTypesTitel", Culture);

        public static string ErrorNameUnique => ResourceManager.GetString("ErrorNameUnique", Culture);

        public static string ErrorNoDeviceFound => ResourceManager.GetString("ErrorNoDeviceFound", Culture);

        public static string ErrorNoDeviceFoundTitel => ResourceManager.GetString("ErrorNoDeviceFoundTitel", Culture);

        public static string NewCellName => ResourceManager.GetString("NewCellName", Culture);

        public static Image Deployment_Error_IR => (Image)ResourceManager.GetObject("Deployment_Error_IR", Culture);

        public static Image Deployment_Ready => (Image)ResourceManager.GetObject("Deployment_Ready", Culture);

        public static Image TreeCell => (Image)ResourceManager.GetObject("TreeCell", Culture);

        public static Image TreeDeviceControllerOffline => (Image)ResourceManager.GetObject("TreeDeviceControllerOffline", Culture);

        public static Image TreeDeviceControllerReal => (Image)ResourceManager.GetObject("TreeDeviceControllerReal", Culture);

        public static Image TreeDeviceControllerUnknown => (Image)ResourceManager.GetObject("TreeDeviceControllerUnknown", Culture);

        public static Image TreeDeviceControllerVirtual => (Image)ResourceManager.GetObject("TreeDeviceControllerVirtual", Culture);

        public static string TargetIsNotReachableByNetwork => ResourceManager.GetString("TargetIsNotReachableByNetwork", Culture);
    }
}
