/*
 * Component filter: none, Sim components or WoV components.
 */
namespace LanviTix.FieldBus.Enum
{
    public enum ComponentFilter
    {
        None,
        Sim,
        WoV
    }
}
