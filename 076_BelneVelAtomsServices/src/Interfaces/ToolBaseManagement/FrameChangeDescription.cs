namespace BelneVel.AtomsServices.Interfaces.ToolBaseManagement
{
    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.PhysicalObject;

    /// <summary>
    /// This class holds the data of a frame/tcp/base which is changed during an edit operation.
    /// </summary>
    public class FrameChangeDescription
    {
        /// <summary>
        /// A snapshot of a frame, TCP or base, holding the values it had; no property is checked or
        /// required.
        /// </summary>
        public Frame Frame { get; set; }

        public int Index { get; set; }

        public LoadData LoadData { get; set; }

        public LdcReaction Ldc { get; set; }

        public string DisplayName { get; set; }

        public bool UserDefinedName { get; set; }

        public IGeometricTcp GeometricTcp { get; set; }

        public IGeometricFrame GeometricFrame { get; set; }

        public LoadDataMode LoadMode { get; set; }
    }
}
