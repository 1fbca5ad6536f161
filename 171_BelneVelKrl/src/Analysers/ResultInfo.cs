/*
 * Holds the display settings for one result severity: colour, brush, priority and marker
 * thickness. Only the type is set by the constructor; the other values are filled in through
 * object initialisers, as ResultInfos does.
 */
using System.Windows.Media;

namespace BelneVel.Krl.Analysers
{
    public class ResultInfo
    {
        public ResultInfo(AnalyserResultType type)
        {
            Type = type;
        }

        public AnalyserResultType Type { get; set; }

        public Color Color { get; set; }

        public Brush Brush { get; set; }

        public int Priority { get; set; }

        public double Thickness { get; set; }
    }
}
