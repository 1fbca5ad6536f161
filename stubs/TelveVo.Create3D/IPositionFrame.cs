// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface IPositionFrame : IPropertyContainer
    {
        string Name { get; set; }
        IProgram Program { get; }
        IPositionStatement Statement { get; }
        IList<IStatement> Statements { get; }
        IRobotController Controller { get; }
        IRobotFrame Base { get; }
        int Configuration { get; set; }
        bool IsLocal { get; }
        bool IsValid { get; }
        bool IsVisible { get; set; }
        IList<double> JointValues { get; }
        IList<double> InternalJointValues { get; }
        IList<double> ExternalJointValues { get; }
        void SetJoints(IEnumerable<double> values);
        void SetExternalJoints(IEnumerable<double> values);
        Matrix TransformationInReference { get; set; }
        Matrix TransformationInWorld { get; set; }
        event EventHandler ObjectInvalidated;
        event EventHandler TransformationChanged;
        IProperty GetProperty(string name);
        T GetPropertyValue<T>(string name, T defaultValue);
        IProperty SetPropertyValue(string name, object value, bool notify = true);
        void RemoveProperty(string name);

        /// <summary>Whether the robot reaches the position.</summary>
        PositionStatus Status { get; }

        /// <summary>Applies the transformation to the position and what it carries.</summary>
        void TransformContent(Matrix transformation);

        /// <summary>Whether the position is a reference position of its path (first and last of a taught path).</summary>
        bool IsReference { get; set; }
    }
}
