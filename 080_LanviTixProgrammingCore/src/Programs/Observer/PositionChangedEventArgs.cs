/*
 * Describes one change of a position frame, as raised by PositionObserver and ProgramObserver, and
 * formats it for logs. The change type decides which of the other values mean something.
 * PropertyChanged uses the property and its change type. The transformation changes put the
 * previous matrix in OldValue. Added, Removed and Invalidated leave the property and the old value
 * null.
 */
using System;
using LanviTix.ProgrammingCore.Conversion;
using BelneVel.KrlInterpreter.MotionExecution;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Observer
{
    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(IPositionFrame positionFrame,
                                        PositionChangeType changeType,
                                        PropertyChangeType propertyChangeType,
                                        IProperty property,
                                        object oldValue)
        {
            PositionFrame = positionFrame;
            ChangeType = changeType;
            PropertyChangeType = propertyChangeType;
            Property = property;
            OldValue = oldValue;
        }

        public IPositionFrame PositionFrame { get; }
        public PositionChangeType ChangeType { get; }
        public PropertyChangeType PropertyChangeType { get; }
        public IProperty Property { get; }
        public object OldValue { get; }

        /// <summary>
        /// The text depends on ChangeType. Invalidated prints only the type and reads nothing from
        /// the frame. Added, Removed and both transformation cases read the frame's
        /// transformations, so PositionFrame must be non-null for them.
        /// </summary>
        public override string ToString()
        {
            switch (ChangeType)
            { 
            case PositionChangeType.Added:    
            case PositionChangeType.Removed:
                return $"ChangeType: {ChangeType}, Position: {GetPositionInfoString()}";
            case PositionChangeType.PropertyChanged:
                return $"ChangeType: {ChangeType}, Position: {PositionFrame.Name}, {GetPropertyChangeInfoString()}";
            case PositionChangeType.TransformationInReferenceChanged:
            case PositionChangeType.TransformationInWorldChanged:
                return $"ChangeType: {ChangeType}, OldValue: {GetOldValueInfoString()}, Position: {GetPositionInfoString()}";
            case PositionChangeType.Invalidated:
                return $"ChangeType: {ChangeType}";
            default:
                return $"ChangeType: {ChangeType}, Position: {PositionFrame}";
            }
        }

        /// <summary>
        /// Old and new values appear only for ValueChanged; other property change types print just
        /// the name and the type. Property is null-checked, so a missing property prints an empty
        /// name.
        /// </summary>
        private string GetPropertyChangeInfoString()
        {
            return PropertyChangeType == PropertyChangeType.ValueChanged ? 
                $"Property: {Property?.Name}, PropertyChangeType: {PropertyChangeType}, OldValue: {OldValue}, NewValue: {Property?.Value}" : 
                $"Property: {Property?.Name}, PropertyChangeType: {PropertyChangeType}";
        }

        /// <summary>
        /// Both transformations are converted to KRL position form, rounded with Round(1) and
        /// printed as aggregates. The tool and base names are null-safe and come out empty when the
        /// frame has no statement, tool or base.
        /// </summary>
        private string GetPositionInfoString()
                {
            var worldAggregate = PositionFrame.TransformationInWorld.ToKrlPos().Round(1).ToKrlAggregate(false);
            var refenceAggregate = PositionFrame.TransformationInReference.ToKrlPos().Round(1).ToKrlAggregate(false);
            return $"{PositionFrame.Name} World={worldAggregate} InReference={refenceAggregate} " + 
                   $"Tool={PositionFrame.Statement?.Tool?.Name} Base={PositionFrame.Base?.Name}";
        }

        private string GetOldValueInfoString()
        {
            // A Matrix old value is printed in the same KRL form as GetPositionInfoString; other
            // values use their ToString, and null prints as "null".
            return OldValue is Matrix matrix ? matrix.ToKrlPos().Round(1).ToKrlAggregate(false) : OldValue?.ToString() ?? "null";
        }
    }
}
