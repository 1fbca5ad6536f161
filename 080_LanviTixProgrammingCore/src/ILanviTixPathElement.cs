using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Defines a element of a path.
    /// </summary>
    public interface ILanviTixPathElement : ILanviTixStatement
    {
        /// <summary>
        /// The path to which this element belongs.
        /// </summary>
        ILanviTixPathStatement ParentPath { get; }

        /// <summary>
        /// Gets the path element type.
        /// </summary>
        PathElementType ElementType { get; }
    }
}
