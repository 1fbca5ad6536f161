/*
 * Holds the controller type names as string constants: KRC2 and KRC4, their V-prefixed forms, and
 * KRC4 variants with an " SR" or " LBR" suffix.
 */
namespace BelneVel.AtomsServices
{
    public class ControllerTypes
    {
        public const string KRC2 = "KRC2";
        public const string KRC4 = "KRC4";
        public const string VKRC2 = "VKRC2";
        public const string VKRC4 = "VKRC4";
        public const string KRC4SR = "KRC4 SR";
        public const string VKRC4SR = "VKRC4 SR";
        public const string KRC4LBR = "KRC4 LBR";
        public const string VKRC4LBR = "VKRC4 LBR";
    }
}
