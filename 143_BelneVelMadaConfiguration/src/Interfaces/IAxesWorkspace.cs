/*
 * A workspace described by three properties: name, box mode and workspace number.
 */
using BelneVel.Atoms;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IAxesWorkspace
    {
        IProperty<string> Name { get;  }
        IProperty<KrcTypes.BoxMode> Mode { get;  }
        IProperty<int> WorkspaceNumber { get;  }
    }
}
