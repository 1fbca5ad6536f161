using TelveVo.Create3D;
using LanviTix.Programming.TechnologyCore.Statements;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessData
{
    public partial class ProcessManipulator
    {
        /// <summary>
        /// Adds one marker per position frame of a motion statement, showing the process the
        /// highest-priority checked definition finds for it; other statements get none.
        /// </summary>
        protected virtual void InitFromStatement(IStatement statement)
        {
            if (!(statement is InlineFormMotionStatement motionStatement) || motionStatement.Positions == null)
            {
                return;
            }

            IProcessGeometryInfo processGeometryInfo = FindProcessItem(motionStatement);
            foreach (IPositionFrame positionFrame in motionStatement.Positions)
            {
                AddManipulatorPart(positionFrame, processGeometryInfo, motionStatement);
            }
        }
    }
}
