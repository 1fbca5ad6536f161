/*
 * Describes one stored position: its component and node names, its properties, a part-to-world
 * matrix, a position in the reference frame and its surface normals.
 */
using System.Collections.Generic;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.OriginalPathData
{
  public interface IOriginalPosition
  {
    string ComponentName { get; set; }

    IList<IOriginalSnapperProperty> Properties { get; set; }

    Matrix TrafoPartToWold { get; set; }

    string NodeName { get; set; }

    Vector3 PositionInReference { get; set; }

    IList<Vector3> SurfaceNormals { get; set; }
  }
}
