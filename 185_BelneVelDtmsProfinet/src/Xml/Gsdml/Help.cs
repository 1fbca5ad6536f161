/*
 * Declares a TextReference subclass whose base is given the name Help.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class Help : TextReference
    {
        public Help()
            : base("Help")
        {
        }
    }
}
