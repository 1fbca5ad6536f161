// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelveVo.Create3D
{
    public abstract partial class CustomPositionStatementBase
    {
        public event EventHandler<PositionFrameTransformationChangedEventArgs> PositionTransformationChanged;

        IEnumerable<IPositionFrame> IPositionFrameContainer.Positions => this.Positions;

        /// <summary>Switches the external TCP; the host keeps the world positions by moving the frames, not done here.</summary>
        public void SetExternalTcp(bool value, bool keepWorldPosition)
        {
            this.ExternalTcp = value;
        }

        public void SetPropertyValues(IEnumerable<string> propertyNames, IEnumerable<object> values)
        {
            foreach (var pair in propertyNames.Zip(values, (name, value) => new { name, value }))
            {
                this.SetPropertyValue(pair.name, pair.value);
            }
        }

        /// <summary>Raises <see cref="PositionTransformationChanged"/> for a moved position.</summary>
        protected void OnPositionTransformationChanged(IPositionFrame position)
        {
            this.PositionTransformationChanged?.Invoke(this, new PositionFrameTransformationChangedEventArgs(position));
        }
    }
}
