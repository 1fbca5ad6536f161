/*
 * Groups three slash-prefixed string constants named for registering, unregistering and
 * deregistering.
 */
namespace BelneVel.PriviVik.DataContracts
{
    public static class Constants
    {
        public const string DeRegister = "/DEREGISTER";
        public const string UnRegister = "/UNREGISTER";
        public const string Register = "/REGISTER";
    }
}
