// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface IRobotFrame : IPropertyContainer, IVisualObject
    {
        string Name { get; set; }
        IBehavior Behavior { get; }
        ISimNode Node { get; set; }
        bool IsBaseFrame { get; }
        bool IsImported { get; }
        bool IsVisible { get; set; }
        RobotFrameIpoMode IpoMode { get; set; }
        Matrix TransformationInReference { get; set; }
        Matrix TransformationInWorld { get; set; }
        Matrix TransformationIn(IRobotFrame reference);
        IProperty GetProperty(string name);

        event EventHandler TransformationChanged;

        /// <summary>False once the frame is deleted in the host.</summary>
        bool IsValid { get; }
    }
}
