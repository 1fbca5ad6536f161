/*
 * Three step kinds with no explicit values, so they are numbered 0 to 2 in declaration order.
 */
namespace Syritia.Online.Services
{
    public enum StepKind
    {
        Into,
        Out,
        Over,
    }
}
