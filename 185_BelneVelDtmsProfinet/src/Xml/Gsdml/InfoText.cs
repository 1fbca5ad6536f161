/*
 * Declares a TextReference subclass whose base is given the name InfoText.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class InfoText : TextReference
    {
        public InfoText()
            : base("InfoText")
        {
        }
    }
}
