/*
 * Enumerates Kcp key codes, start key choices and logbook entry ids. A KcpKeys value packs a key
 * code into the low 16 bits, with Alt, Control and Shift flags above them.
 */
namespace BelneVel.KRCModel.Robot.Kcp
{
    public enum KcpKeys
    {
        None = 0x00000000,

        Soft1 = 0x00000071,
        Soft2 = 0x00000072,
        Soft3 = 0x00000073,
        Soft4 = 0x00000074,
        Soft5 = 0x00000075,
        Soft6 = 0x00000076,
        Soft7 = 0x00000077,
        Menu1 = 0x00000078,
        Menu2 = 0x00000079,
        Menu3 = 0x0000007A,
        Menu4 = 0x0000007B,
        Menu5 = 0x0000007C,
        Menu6 = 0x0000007D,
        Menu7 = 0x0000007E,
        Menu8 = 0x0000007F,
        Stat1 = 0x00000080,
        Stat2 = 0x00000081,
        Stat3 = 0x00000082,
        Stat4 = 0x00000083,
        Stat5 = 0x00000084,
        Stat6 = 0x00000085,

        /// <summary>
        /// Axis keys come in minus/plus pairs from 0xEA to 0xF5, so axis n has its minus key at
        /// 0xEA + 2(n-1) and its plus key one above; for axis 3 these are 0xEE and 0xEF.
        /// </summary>
        Move1m = 0x000000EA,
        Move1p = 0x000000EB,
        Move2m = 0x000000EC,
        Move2p = 0x000000ED,
        Move3m = 0x000000EE,
        Move3p = 0x000000EF,
        Move4m = 0x000000F0,
        Move4p = 0x000000F1,
        Move5m = 0x000000F2,
        Move5p = 0x000000F3,
        Move6m = 0x000000F4,
        Move6p = 0x000000F5,

        Window = 0x00000087,
        Stop = 0x00000092,
        Start = 0x00000093,           
        StartBack = 0x00000094,
        Safety = 0x000000E9,        
        SymWindow = 0x00000095,
        SixDMouse = 0x00000096,

        /// <summary>
        /// Modifiers can be OR'ed with a key: Shift | Soft1 is 0x10071, masking it with KeyCode
        /// gives 0x71 (Soft1), and masking it with Modifiers gives Shift.
        /// </summary>
        Alt = 0x40000,
        Control = 0x20000,
        Shift = 0x10000,
        KeyCode = 0xffff,
        /// <summary>
        /// 0xffff0000 exceeds int.MaxValue, so the cast needs unchecked, and the resulting int is
        /// negative.
        /// </summary>
        Modifiers = unchecked((int)0xffff0000),
    }

    public enum KcpStartKey
    {
        Unknown = 0,
        /// <summary>
        /// No start key: the same as <see cref="Unknown"/>.
        /// </summary>
        None = Unknown,
        StartPlus = 1,
        StartMinus = 2,
    }

    internal enum LogDBEntries
    {
        LogStartPlus = 1,
        /// <summary>
        /// The start (plus) key: the same entry as <see cref="LogStartPlus"/>.
        /// </summary>
        LogStart = LogStartPlus,
        LogStartMinus = 2,
        LogStop = 3,
    }
}
