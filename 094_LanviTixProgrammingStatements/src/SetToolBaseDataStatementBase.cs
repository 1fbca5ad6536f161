/*
 * Base for statements that assign one entry of a robot data array, where the subclass names the
 * array through ArrayName. Index, Position, IsRelative, Node and InterpolationType live as
 * statement properties that OnCreated creates, so they exist before their accessors are used.
 * GetProperties exposes them to the editor and limits Index to the frames the subclass returns
 * from GetRobotFrames. ToString renders the assignment line from these values and the frame that
 * the subclass computes in GetPosition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.Programming.Statements;
using LanviTix.Programming.Statements.Properties;
using LanviTix.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using BelneVel.KrlInterpreter.MotionExecution;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements
{
    /// <summary>
    /// Base class that provides properties for setting base data.
    /// </summary>
    public abstract partial class SetToolBaseDataStatementBase : LanviTixStatement, IPropertyProvider
    {
        /// <summary>
        /// Gets the array name, e.g. $TOOL, $BASE, $LOAD.
        /// </summary>
        protected abstract string ArrayName { get; }

        /// <summary>
        /// Gets the properties site's name.
        /// </summary>
        protected abstract string PropertiesSiteName { get; }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        public Matrix Position
        {
            get { return this.GetPropertyValue(Matrix.Zero); }
            set { this.SetPropertyValue(value); }
        }

        /// <summary>
        /// Gets or sets if position value is relative.
        /// </summary>
        public bool IsRelative
        {
            get { return this.GetPropertyValue(false); }
            set { this.SetPropertyValue(value); }
        }

        /// <summary>
        /// Gets or sets node.
        /// </summary>
        public ISimNode Node
        {
            get { return this.GetPropertyValue<ISimNode>(null); }
            set { this.SetPropertyValue(value); }
        }

        /// <summary>
        /// Gets or sets the interpolation type.
        /// </summary>
        public string InterpolationType { 
            // The accessor falls back to null, while OnCreated creates the property with an empty
            // string; ToString tests with IsNullOrWhiteSpace, so both produce the same output.
            get { return this.GetPropertyValue<string>(null); }
            set { this.SetPropertyValue(value); }
        }

        /// <summary>
        /// Gets or sets the one-based index of the data entry.
        /// </summary>
        public int Index
        {
            get { return this.GetPropertyValue(1); }
            set { this.SetPropertyValue(value); }
        }

        /// <inheritdoc/>
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // Frames are numbered from one by their position in the sequence, so frames A and B
            // become choices 1 (A) and 2 (B); with no frames there are no choices.
            yield return PropertySetup.For(this.GetProperty(nameof(this.Index)))
                .WithDisplayName(this.ArrayName)
                .SetAllowedValues(this.GetRobotFrames().Select((t, i) => new AllowedValue(i + 1, t.Name)));
            yield return PropertySetup.For(this.GetProperty(nameof(this.Position))).WithDisplayName(Properties.Resources.PositionDisplayName);
            yield return PropertySetup.For(this.GetProperty(nameof(this.IsRelative))).WithDisplayName(Properties.Resources.IsRelativeDisplayName);
            yield return PropertySetup.For(this.GetProperty(nameof(this.Node))).WithDisplayName(Properties.Resources.NodeDisplayName);
            // The empty choice means no suffix in ToString; the other three are written verbatim
            // after the frame.
            yield return PropertySetup.For(this.GetProperty(nameof(this.InterpolationType)))
                .WithDisplayName(Properties.Resources.ToolBaseTypeDisplayName)
                .SetAllowedValues(
                    new List<AllowedValue>() 
                    { 
                        new AllowedValue(string.Empty, string.Empty),
                        new AllowedValue("NONE", "NONE"),
                        new AllowedValue("BASE", "BASE"),
                        new AllowedValue("TCP", "TCP")
                    });
            yield return PropertySetup.For(this.GetProperty(nameof(this.Comment))).WithDisplayName(Properties.Resources.CommentDisplayName);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // Example: ArrayName "Tool", Index 3, IsRelative true and InterpolationType "TCP" give
            // "TOOL_DATA[3]=TOOL_DATA[3]:<frame> TCP", where the frame comes from GetPosition and
            // is passed through Round(8).
            var arrayName = this.ArrayName.ToUpperInvariant();
            // When relative, the current entry is written as a prefix before the new frame
            // followed by a colon; otherwise nothing is inserted.
            var isRelative = this.IsRelative ? $"{arrayName}_DATA[{this.Index}]:" : string.Empty;
            var interpolationType = string.IsNullOrWhiteSpace(this.InterpolationType) ? string.Empty : " " + this.InterpolationType;
            return $"{arrayName}_DATA[{this.Index}]={isRelative}{this.GetPosition().ToKrlFrame().Round(8)}{interpolationType}";
        }

        /// <inheritdoc/>
        protected override void OnCreated()
        {
            // These initial values match the accessor defaults, except InterpolationType, whose
            // accessor falls back to null instead of an empty string.
            this.CreateProperty<int>(nameof(this.Index), 1);
            this.CreateProperty<Matrix>(nameof(this.Position), Matrix.Zero);
            this.CreateProperty<bool>(nameof(this.IsRelative), false);
            this.CreateProperty<ISimNode>(nameof(this.Node), null);
            this.CreateProperty<string>(nameof(this.InterpolationType), string.Empty);
            this.CreateComment();
            // The display name comes from the subclass's site name, so each derived statement
            // shows its own label.
            Name = this.PropertiesSiteName;

            base.OnCreated();
        }

        /// <summary>
        /// Returns the robot frames of type <see cref="IRobotFrame"/>.
        /// </summary>
        /// <returns>The robot frames.</returns>
        protected abstract IEnumerable<IRobotFrame> GetRobotFrames();

        /// <summary>
        /// Each subclass implements this to supply the frame that ToString writes, for example by
        /// combining Position with the transformation of Node.
        /// </summary>
        internal abstract Matrix GetPosition();
    }
}
