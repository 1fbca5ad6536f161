using System;

namespace Syritia.Components
{
    /// <summary>
    /// Tells whether the current user holds a right.
    /// </summary>
    public interface IAuthorizationService
    {
        event EventHandler<EventArgs> RightsChanged;

        bool HasRight(string right);

        bool HasRight(string right, object context);
    }
}
