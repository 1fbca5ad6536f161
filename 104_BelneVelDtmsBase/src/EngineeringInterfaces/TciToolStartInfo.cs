/*
 * Holds the exit callback, working directory and language needed to start a tool.
 */
using System;
using System.Globalization;

namespace BelneVel.Dtms.Base.EngineeringInterfaces
{
    public sealed class TciToolStartInfo
    {
        public Action Exited;
        public string WorkingDirectory;
        public CultureInfo Language;
    }
}
