using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace Syritia.ConsoleUI
{
    /// <summary>
    /// A control bar of the console user interface: no window, its control is created and initialized and can be
    /// looked up like any control bar.
    /// </summary>
    public class ConsoleControlBar : ControlBarFrame
    {
        public ConsoleControlBar(ControlBarConfiguration configuration, object control, Framework parent)
            : base(configuration, control, parent)
        {
        }

        public override bool Visible { get; set; }

        protected override void BringToFront()
        {
        }
    }
}
