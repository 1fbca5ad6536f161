using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.RoboTeam;

/// <summary>
/// Interface that describes the behavior of a semaphore.
/// </summary>
public interface ISemaphore
{
    /// <summary>
    /// Gets the associated <see cref="IRoboTeam"/>.
    /// </summary>
    IRoboTeam RoboTeam { get; }

    /// <summary>
    /// Gets or sets the semaphore name.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Gets or sets the master robot of this semaphore.
    /// </summary>
    ISimComponent Master { get; set; }

    /// <summary>
    /// Gets or sets the robots that may use this semaphore.
    /// </summary>
    IReadOnlyList<ISimComponent> Robots { get; set; }

    /// <summary>
    /// Gets or sets the sequence number that will be used to determine the key of this semaphore.
    /// </summary>
    int SequenceNumber { get; set; }

    /// <summary>
    /// Removes this semaphore from the <see cref="RoboTeam"/>.
    /// </summary>
    void Remove();
}
