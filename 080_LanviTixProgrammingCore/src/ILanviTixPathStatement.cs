using BelneVel.Krl2;
using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Defines a sgdial or spline path statement.
    /// </summary>
    public interface ILanviTixPathStatement : ILanviTixScopeStatement, ILanviTixFrameDataStatement
    {
        /// <summary>
        /// Gets the supported path element types.
        /// </summary>
        /// <returns>Array of <see cref="PathElementType"/> that can be handled using this path statement.</returns>
        IEnumerable<PathElementType> GetSupportedPathElementTypes();
    }
}
