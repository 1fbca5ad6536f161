/*
 * Three action kinds with implicit values 0, 1 and 2, in declaration order.
 */
namespace BelneVel.MadaConfiguration.DataAccess
{
    public enum DataAccessActionType
    {
        Data,

        Global,

        Finalize
    }
}
