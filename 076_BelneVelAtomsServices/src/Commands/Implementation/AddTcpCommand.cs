/*
 * Creates a geometric TCP on a physical object, with the given offset frame and default load data,
 * and adds it to the object's ToolsTcp list. Execute stores its arguments in properties, runs the
 * base command and returns CreatedTcp. CreatedTcp is the value returned by ToolsTcp.Add, not
 * necessarily the object built in DoExecute. When no name is given, the object is created without
 * a name and receives a generated one.
 */
using System;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    public class AddTcpCommand : CommandBase, IAddTcpCommand
    {
        public AddTcpCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        public override string CommandName => "BelneVel.AddTcpCommand";

        public LoadData LoadData { get; private set; }

        public IGeometricTcp CreatedTcp { get; set; }

        public Frame Frame { get; set; }

        public IGeometricTcp GeometricTcp { get; private set; }

        public IPhysicalObject PhysicalObject { get; set; }

        public string TcpName { get; set; }

        public IGeometricTcp Execute(IPhysicalObject physicalObject, string tcpName, Frame frame, LoadData loadData)
        {
            Frame = frame;
            TcpName = tcpName;
            LoadData = loadData;
            PhysicalObject = physicalObject;

            Execute();

            return CreatedTcp;
        }


        protected override void DoExecute()
        {
            if (PhysicalObject == null)
            {
                throw new InvalidOperationException("Provide a valid physical object");
            }

            // An empty name takes the untyped creation path, and its `as` cast yields null on a
            // type mismatch. The null check below catches that case.
            GeometricTcp = string.IsNullOrEmpty(TcpName)
                ? ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IGeometricTcp)) as IGeometricTcp
                : ObjectStore.CreateDomainObject<IGeometricTcp>(TcpName);

            if (GeometricTcp == null)
            {
                throw new ArgumentException("GeometricTcp is null");
            }

            GeometricTcp.Offset = Frame;
            GeometricTcp.DefaultLoadData = LoadData;

            string tcpNameToSet = TcpName;

            // If no name provided, set it ourselves
            if (string.IsNullOrEmpty(TcpName))
            {
                // The object's existing tool display names, plus the prefix "TCP ", are passed to
                // GetUniqueName. The result is set as the default name of the unnamed TCP.
                tcpNameToSet = PhysicalObject.ToolsTcp.Select(t => t.DisplayName).GetUniqueName("TCP ");
            }

            GeometricTcp.SetDefaultName(tcpNameToSet);
            CreatedTcp = PhysicalObject.ToolsTcp.Add(GeometricTcp);
        }
    }
}
