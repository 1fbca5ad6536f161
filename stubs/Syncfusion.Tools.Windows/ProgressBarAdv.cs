// Stand-in for the Syncfusion WinForms tools library (commercial, not served here): only the members this code calls.
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public enum ProgressBarStyles
    {
        Tube,
        WaitingGradient,
        Metro
    }

    public enum ProgressBarBackgroundStyles
    {
        Tube
    }

    /// <summary>
    /// Every property here only stores its value and nothing is drawn, unlike the real
    /// ProgressBarAdv, which paints the bar from Value and its style and color settings.
    /// </summary>
    public class ProgressBarAdv : Control
    {
        public int Value { get; set; }

        public ProgressBarStyles ProgressStyle { get; set; }

        public ProgressBarBackgroundStyles BackgroundStyle { get; set; }

        public Color BackGradientEndColor { get; set; }

        public Color BackGradientStartColor { get; set; }

        public Color[] BackMultipleColors { get; set; }

        public bool BackSegments { get; set; }

        public Color BackTubeEndColor { get; set; }

        public Color BackTubeStartColor { get; set; }

        public Border3DStyle Border3DStyle { get; set; }

        public Color BorderColor { get; set; }

        public ButtonBorderStyle BorderSingle { get; set; }

        public BorderStyle BorderStyle { get; set; }

        public string CustomText { get; set; }

        public bool CustomWaitingRender { get; set; }

        public Color FontColor { get; set; }

        public Image ForegroundImage { get; set; }

        public Color GradientEndColor { get; set; }

        public Color GradientStartColor { get; set; }

        public Color[] MultipleColors { get; set; }

        public int SegmentWidth { get; set; }

        public bool TextVisible { get; set; }

        public bool ThemesEnabled { get; set; }

        public Color TubeEndColor { get; set; }

        public Color TubeStartColor { get; set; }

        public int WaitingGradientWidth { get; set; }
    }
}
