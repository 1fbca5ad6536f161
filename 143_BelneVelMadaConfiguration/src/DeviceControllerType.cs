namespace BelneVel.MadaConfiguration
{
    /// <summary>
    /// Controller variants; code outside this file may depend on the member order, so add new
    /// members at the end.
    /// </summary>
    public enum DeviceControllerType
    {
        KRC4_SMALLSIZE,
        KRC4_SMALLSIZE2,
        KRC4_COMPACT,
        VKRC4_COMPACT,
        VKRC4_SMALLSIZE,
        VKRC4_SMALLSIZE2,
        KRC4,
        KRC4_HeavyDuty,
        KRC4_Extended,
        VKRC4,
        VKRC4_HeavyDuty,
        VKRC4_Extended,
        KRC5_MICRO,
        KRC5,
        VKRC5_MICRO,
        VKRC5,
        C5Micro80M480,
        C5Micro120MpX120,
        // Names used by the other-version callers (Landalia.Projector.Actions).
        Small = KRC4_SMALLSIZE2,
        SmallPlus = VKRC4_SMALLSIZE2,
        // Names used by the drive configuration (159): the real and virtual cabinets of each size.
        SmallSize = KRC4_SMALLSIZE,
        CompactGen4ExtraSmallSize = VKRC4_SMALLSIZE,
        SmallSizeP06Cabinet = KRC4_SMALLSIZE2,
        CompactGen4ExtraSmallSize2 = VKRC4_SMALLSIZE2,
        CompactGen2 = KRC4_COMPACT,
        CompactGen3 = VKRC4_COMPACT,
        // Names used by the ObjectStoreMagic code (105): the compact, small-size-2 and small-size cabinets.
        KRC3Compact = KRC4_COMPACT,
        KRC4Compact = VKRC4_COMPACT,
        KRC2Small = KRC4_SMALLSIZE2,
        KRC4Small = VKRC4_SMALLSIZE2,
        KRC1Small = KRC4_SMALLSIZE,
        KRC3Small = VKRC4_SMALLSIZE,
    }
}
