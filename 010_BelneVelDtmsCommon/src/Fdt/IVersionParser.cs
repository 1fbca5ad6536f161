using System;

namespace BelneVel.Dtms.Common.Fdt
{
    /// <summary>
    /// Turns a build version text into a comparable <see cref="Version"/>.
    /// </summary>
    internal interface IVersionParser
    {
        Version Parse(string version);
    }
}
