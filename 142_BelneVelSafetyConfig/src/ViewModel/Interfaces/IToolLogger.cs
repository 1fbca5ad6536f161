/*
 * Turns tool, sphere and sphere-pool changes into log strings that each call returns, and clears
 * messages through ClearLogMessagesOnSave.
 */
using System.Collections.Generic;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface IToolLogger
    {
        void ClearLogMessagesOnSave();

        string LogToolParameterChanged(object sender);

        string LogSpherePoolChanged(IReadOnlyCollection<ISafetyToolSphere> spheres);

        string LogSphereChanged(object sender);
    }
}
