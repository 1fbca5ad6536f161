/*
 * Path segment creator that returns an empty list for a null or empty path, and also when no
 * active motion controller is found. It throws NotSupportedException when one is found.
 * HasInvalidResult is reset to false on every call and is never set true.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Shared.Extensions.RobotSelectionService;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    public class RcsSplineBlockPathSegmentCreator : IPathSegmentCreator
    {
        public bool HasInvalidResult { get; private set; }

        public IList<IViewPartData> CreateFromPath(IList<IPosition> path)
        {
            HasInvalidResult = false;

            if (path == null || path.Count == 0)
                return new List<IViewPartData>();

            var allSegments = new List<IViewPartData>();

            var robotSelectionService = IoC.Get<IRobotSelectionService>();
            var rrsRobotController = robotSelectionService?.FindActiveIRrsLandaliaMotionController();
            // An active controller ends the call with an exception, so callers get a list back
            // only when none is active, and that list is empty.
            if (rrsRobotController != null)
            {
                throw new NotSupportedException(
                    "This functionality will be implemented in user story 39666: Technical Task: Wrapper for Spline-Motion Visualization-Path generation");
            }

            return allSegments;
        }
    }
}
