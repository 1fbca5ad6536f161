/*
 * Read-only bundle of a project's info, its device controllers and its cell, set once in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using BelneVel.Contracts;
using BelneVel.Atoms.Device;

namespace BelneVel.Online
{
    public class ProjectDescription
    {
        /// <summary>
        /// Info and controllers are required; cell may be null. The controller list is kept as
        /// passed, not copied.
        /// </summary>
        public ProjectDescription(
            ProjectInfo info,
            IList<IDeviceController> deviceControllers,
            CellDescription cell)
        {
            if (info == null)
                throw new ArgumentNullException("info");
            if (deviceControllers == null)
                throw new ArgumentNullException("deviceControllers");

            Info = info;
            DeviceControllers = deviceControllers;
            Cell = cell;
        }

        public CellDescription Cell { get; private set; }
        public IList<IDeviceController> DeviceControllers { get; private set; }
        public ProjectInfo Info { get; private set; }
    }
}
