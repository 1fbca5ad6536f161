/*
 * Contract for generating code from simulation components in a chosen mode, taking a progress
 * reporter and a cancellation token.
 */
using System.Collections.Generic;
using Landalia.Projector.Model;
using LanviTix.Progress;
using TelveVo.Create3D;

namespace LanviTix.MadaService
{
    public interface IMadaServiceManager
    {
        void Generate(IEnumerable<ISimComponent> components, CodeGenerationMode codeGenerationMode, IProgressReporter progress, System.Threading.CancellationToken cancellationToken);
    }
}
