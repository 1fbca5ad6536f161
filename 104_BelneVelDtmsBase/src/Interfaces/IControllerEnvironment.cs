/*
 * Gives read and write access to the environment of a controller.
 */
namespace BelneVel.Dtms.Base.Interfaces
{
    public interface IControllerEnvironment
    {
        IEnvironment ControllerEnvironment { get; set; }
    }
}
