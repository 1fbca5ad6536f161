/*
 * Declares a single parameterless Initialize operation for implementers to perform.
 */
namespace LanviTix.ApplicationCore.Contracts
{
    public interface ISimInitializer
    {
        void Initialize();
    }
}
