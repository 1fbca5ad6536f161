/*
 * Exposes a path snapper with its name, display name and description; UpdateSnapper takes the
 * action's property list.
 */
using System.Collections.Generic;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
  public interface ITeachActionSnapperHandler
  {
    IPathSnapper Snapper { get; }

    void UpdateSnapper(IList<IProperty> actionProperties);

    string SnapperName { get; }

    string DisplayName { get; }

    string Description { get; }
  }
}
