/*
 * Declares a ProcessData subclass whose base is given the name Input.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class Input : ProcessData
    {
        public Input()
            : base("Input")
        {
        }
    }
}
