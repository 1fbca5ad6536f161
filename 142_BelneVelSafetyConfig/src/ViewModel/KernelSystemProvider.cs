/*
 * An empty, stateless IKernelSystemProvider implementation whose constructor does nothing.
 */
using BelneVel.SafetyConfig.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel
{
    public class KernelSystemProvider : IKernelSystemProvider
    {
        public KernelSystemProvider()
        {
        }
    }
}
