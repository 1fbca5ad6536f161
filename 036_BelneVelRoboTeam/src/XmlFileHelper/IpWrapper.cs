/*
 * Pairs an IP address string with a flag saying whether it is valid.
 */
namespace BelneVel.RoboTeam.XmlFileHelper
{
    internal struct IpWrapper
    {
        #region Properties
        public string Ip { get; set; }

        public bool Valid { get; set; }
        #endregion
    }
}
