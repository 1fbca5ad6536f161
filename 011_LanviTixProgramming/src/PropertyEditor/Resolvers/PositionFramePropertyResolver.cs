/*
 * Supplies the property box for a position frame that belongs to a robot cell. CanHandle accepts
 * only a valid frame whose program's executor node component passes IsKssRobot. GetProperties then
 * wraps the frame in PositionFrameProperties. The class is exported through MEF as an
 * IPropertyResolver with priority 10.
 */
using System.ComponentModel.Composition;
using BelneVel.Krl2.DataModel;
using LanviTix.Properties;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Programming.PropertyEditor.ViewModels;
using TelveVo.Create3D;

namespace LanviTix.Programming.PropertyEditor.Resolvers
{
    [Export(typeof(IPropertyResolver))]
    public class PositionFramePropertyResolver: IPropertyResolver
    {
        public int Priority => 10;

        public bool CanHandle(object selectedObject)
        {
            if (!(selectedObject is IPositionFrame frame))
            {
                return false;
            }

            if (!frame.IsValid)
            {
                return false;
            }

            // The null-conditional chain yields null if any of program, executor, node or
            // component is missing, and that case is rejected.
            var cell = frame.Program?.Executor?.Node?.Component;
            if (cell == null || !cell.IsKssRobot())
            {
                return false;
            }

            return true;
        }

        public IPropertyBox GetProperties(object selectedObject)
        {
            return new PositionFrameProperties((IPositionFrame)selectedObject);
        }
    }
}
