/*
 * Trace listener that shows trace messages as extra text on the splash screen, only in the
 * LanviTix environment. Blank messages are dropped and long ones are shortened. WriteLine simply
 * forwards to Write.
 */
namespace LanviTix.WoVIntegration.Startup
{
    using System.Diagnostics;
    using ApplicationCore;
    using TelveVo.Create3D;

    public class SplashScreenTraceListener : TraceListener
    {
        private ISplashScreen splashScreen;

        private ISplashScreen SplashScreen
        {
            get
            {
                // Cached after the first non-null lookup; it stays unset while no splash screen
                // exists.
                return this.splashScreen ?? (this.splashScreen = WpfApplication.SplashScreen);
            }
        }

        public override void Write(string message)
        {
            if (!ConditionalExportAttribute.IsLanviTixEnvironment)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }

            if (message.Length > 65)
            {
                // Keeps the first 36 and last 30 characters: a 100-character message becomes 36 +
                // 5 + 30 = 71 characters.
                message = message.Substring(0, 36) + "....." + message.Substring(message.Length - 30);
            }

            this.SplashScreen?.SetAdditionalInfoText(message);
        }

        public override void WriteLine(string message)
        {
            this.Write(message);
        }
    }
}
