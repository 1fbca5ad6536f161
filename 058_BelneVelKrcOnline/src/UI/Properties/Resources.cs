using System.Globalization;
using System.Resources;

namespace BelneVel.KrcOnline.UI.Properties
{
    /// <summary>
    /// Strings of the deployment cards, looked up by name.
    /// </summary>
    public class Resources
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager => resourceMan ?? (resourceMan = new ResourceManager("BelneVel.KrcOnline.UI.Properties.Resources", typeof(Resources).Assembly));

        public static CultureInfo Culture { get; set; }

        public static string CodeGeneration_Error_IR => ResourceManager.GetString("CodeGeneration_Error_IR", Culture);

        public static string CodeGeneration_Ready => ResourceManager.GetString("CodeGeneration_Ready", Culture);

        public static string DialogProblem => ResourceManager.GetString("DialogProblem", Culture);

        public static string DialogRobOK => ResourceManager.GetString("DialogRobOK", Culture);

        public static string DialogRobOldProgram => ResourceManager.GetString("DialogRobOldProgram", Culture);

        public static string DialogRobProblem => ResourceManager.GetString("DialogRobProblem", Culture);

        public static string DialogRobProgress => ResourceManager.GetString("DialogRobProgress", Culture);

        public static string ErrorIncompatibleDeviceTypes => ResourceManager.GetString("ErrorIncompatibleDeviceTypes", Culture);

        public static string ErrorIncompatibleDeviceTypesTitel => ResourceManager.GetString("ErrorIncompatibleDeviceTypesTitel", Culture);

        public static string ErrorNameUnique => ResourceManager.GetString("ErrorNameUnique", Culture);

        public static string ErrorNoDeviceFound => ResourceManager.GetString("ErrorNoDeviceFound", Culture);

        public static string ErrorNoDeviceFoundTitel => ResourceManager.GetString("ErrorNoDeviceFoundTitel", Culture);

        public static string NewCellName => ResourceManager.GetString("NewCellName", Culture);
    }
}
