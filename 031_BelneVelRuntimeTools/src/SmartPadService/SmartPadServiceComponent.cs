namespace BelneVel.RuntimeTools.SmartPadService
{
    using System;

    using BelneVel.RuntimeTools.Interfaces;

    /// <summary>
    /// The smartPad credentials of a host: none are kept, so every host gets empty credentials.
    /// </summary>
    public static class SmartPadServiceComponent
    {
        public static Credentials GetCredentials(IServiceProvider serviceProvider, string hostname)
        {
            return new Credentials(string.Empty, string.Empty);
        }
    }
}
