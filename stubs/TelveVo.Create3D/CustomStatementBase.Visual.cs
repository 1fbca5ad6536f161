// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>The host's statements are objects of its 3D world (the program tree shows them, observers watch them).</summary>
    public abstract partial class CustomStatementBase : IVisualObject
    {
        private Matrix transformation = new Matrix();

        public event EventHandler TransformationChanged;

        public bool IsVisible { get; set; } = true;

        public bool IsHighlighted { get; set; }

        /// <summary>A statement has no pose of its own: its place in the world is the one it is given.</summary>
        public Matrix TransformationInReference
        {
            get => this.transformation;
            set
            {
                this.transformation = value;
                this.TransformationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Matrix TransformationInWorld
        {
            get => this.TransformationInReference;
            set => this.TransformationInReference = value;
        }

        /// <summary>The host redraws the object; a statement has nothing to draw.</summary>
        public void Rebuild()
        {
        }
    }
}
