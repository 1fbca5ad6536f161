/*
 * Typed options stored and read by string name, with an event for option changes.
 */
using System;
using BelneVel.WorkOnline.Repository;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IFactoryOptions
    {
        event EventHandler<OptionChangedEventArgs> OptionsChanged;
        T GetOption<T>(string name);
        void SetOption<T>(string name, T value);
    }
}
