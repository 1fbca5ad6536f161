/*
 * Declares the collision-free snapper settings: all properties for lookup by name, the selectable
 * attempt caches with a switch to show them all, a planning flag, and reset and restore
 * operations.
 */
using System.Collections.Generic;
using UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.Providers
{
  interface ICollisionFreeSnapperProperties
  {
    IList<IProperty> AllProperties { get; }
    UxProperty<SnapperSegmentCache> Attempts { get; }
    bool DoPlanning { get; set; }
    void Reset();
    void Restore();
    UxProperty<bool> ShowAllAttempts { get; }
  }
}
