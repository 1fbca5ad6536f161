/*
 * Single event, EControllerChanged, carrying a string key/value pair.
 */
using System;
using System.Collections.Generic;

namespace LanviTix.FieldBus.Interfaces
{
    public interface IControllerChanged
    {
        event Action<KeyValuePair<string, string>> EControllerChanged;
    }
}
