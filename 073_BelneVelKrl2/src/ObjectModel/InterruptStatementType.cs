/*
 * Interrupt statement kinds; the upper-case INTERRUPT_ names are aliases of On, Off, Enable and
 * Disable.
 */
namespace BelneVel.Krl2.ObjectModel
{
    public enum InterruptStatementType
    {
        Unknown = 0,
        On = 1,
        Off = 2,
        Enable = 3,
        Disable = 4,
        INTERRUPT_ON = On,
        INTERRUPT_OFF = Off,
        INTERRUPT_ENABLE = Enable,
        INTERRUPT_DISABLE = Disable
    }
}
