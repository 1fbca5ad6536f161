/*
 * Raises an event when a repository's default name changes.
 */
using System;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IRepositoryDefaultNameProvider
    {
        event System.EventHandler<DefaultNameProviderEventArgs> NameChanged;
    }
}
