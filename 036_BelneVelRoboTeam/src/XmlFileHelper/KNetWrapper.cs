/*
 * Holds a parsed KNet model with a Generated flag and a temp path.
 */
namespace BelneVel.RoboTeam.XmlFileHelper
{
    using BelneVel.RoboTeam.FileModel.KSS82;

    public class KNetWrapper
    {
        public bool Generated { get; set; }

        public KNet KNet { get; set; }

        public string TempPath { get; set; }
    }
}
