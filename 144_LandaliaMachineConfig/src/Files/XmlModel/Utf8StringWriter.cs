using System.Globalization;
using System.IO;
using System.Text;

namespace Landalia.MachineConfig.Files
{
    /// <summary>A string writer that declares UTF-8, so saved XML documents carry encoding="utf-8".</summary>
    public class Utf8StringWriter : StringWriter
    {
        public Utf8StringWriter() : base(CultureInfo.InvariantCulture)
        {
        }

        public override Encoding Encoding => new UTF8Encoding(false);
    }
}
