// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelveVo.Create3D
{
    /// <summary>The host's base of add-on statements that hold robot positions (with their tool and base).</summary>
    public abstract partial class CustomPositionStatementBase : CustomStatementBase, IPositionStatement
    {
        private readonly List<IPositionFrame> positions = new List<IPositionFrame>();

        public event EventHandler<PositionFrameAddedEventArgs> PositionAdded;

        public event EventHandler<PositionFrameRemovingEventArgs> PositionRemoving;

        public override string Name { get; set; }

        public IList<IPositionFrame> Positions => this.positions;

        public IRobotFrame Tool { get; set; }

        public IRobotFrame Base { get; set; }

        public bool ExternalTcp { get; set; }

        /// <summary>The robot controller the statement's positions belong to, if it has any.</summary>
        public IRobotController GetRobotController() => this.positions.Count > 0 ? this.positions[0].Controller : null;

        public void AddPositionFromProgram(IPositionFrame position)
        {
            if (position == null || this.positions.Contains(position))
            {
                return;
            }

            this.positions.Add(position);
            this.PositionAdded?.Invoke(this, new PositionFrameAddedEventArgs(position));
        }

        public void DeletePosition(IPositionFrame position)
        {
            if (!this.positions.Contains(position))
            {
                return;
            }

            this.PositionRemoving?.Invoke(this, new PositionFrameRemovingEventArgs(position));
            this.positions.Remove(position);
        }

        public void ClearPositions()
        {
            foreach (IPositionFrame position in this.positions.ToArray())
            {
                this.DeletePosition(position);
            }
        }

        /// <summary>Shows or hides the positions in the 3D view; here the frames' visibility.</summary>
        public void HighlightAll(bool highlight)
        {
            foreach (IPositionFrame position in this.positions)
            {
                position.IsVisible = highlight;
            }
        }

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
