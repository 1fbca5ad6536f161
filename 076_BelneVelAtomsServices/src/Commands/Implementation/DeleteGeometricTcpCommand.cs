/*
 * Deletes a geometric TCP and, by default, every TCP reference that points to it.
 * FindTcpReferences gathers the ITcpReference customers of the TCP. Either it returns all of them,
 * or only those held by a physical object other than the TCP's own. Unlike the frame deletion
 * command, DoExecute makes no catalog check. It removes the collected references and then the TCP.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    public class DeleteGeometricTcpCommand : CommandBase, IDeleteGeometricTcpCommand
    {
        public DeleteGeometricTcpCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        public override string CommandName => "BelneVel.DeleteGeometricTcpCommand";

        public bool DeleteTcpReferences { get; private set; }

        public IGeometricTcp GeometricTcp { get; private set; }

        public static List<IFrameTcpBaseReference> FindTcpReferences(IGeometricTcp geometricTcp)
        {
            return FindTcpReferences(geometricTcp, false);
        }

        /// <summary>
        /// includeOwnReferences false keeps only references whose PhysicalObject is non-null and
        /// not equal to the TCP's PhysicalObject.
        /// </summary>
        public static List<IFrameTcpBaseReference> FindTcpReferences(IGeometricTcp geometricTcp, bool includeOwnReferences)
        {
            var result = new List<IFrameTcpBaseReference>();
            var customers = geometricTcp.GetCustomers(typeof(ITcpReference));

            foreach (ITcpReference customer in customers.OfType<ITcpReference>())
            {
                if (includeOwnReferences)
                {
                    result.Add(customer);
                }
                else if (customer.PhysicalObject != null && !customer.PhysicalObject.Equals(geometricTcp.PhysicalObject))
                {
                    result.Add(customer);
                }
            }

            return result;
        }

        /// <summary>
        /// With the default deleteTcpReferences true, DoExecute removes every reference, including
        /// those on the TCP's own object.
        /// </summary>
        public void Execute(IGeometricTcp geometricTcp, bool deleteTcpReferences = true)
        {
            GeometricTcp = geometricTcp;
            DeleteTcpReferences = deleteTcpReferences;

            Execute();
        }

        protected override void DoExecute()
        {
            if (GeometricTcp == null)
            {
                throw new InvalidOperationException("Provide a valid geometric tcp");
            }

            if (DeleteTcpReferences)
            {
                var tcpReferences = FindTcpReferences(GeometricTcp, true);

                // Walks the list from its last element to its first. References are removed before
                // the TCP itself.
                for (int i = tcpReferences.Count - 1; i >= 0; i--)
                {
                    tcpReferences[i].Remove();
                }
            }

            GeometricTcp.Remove();
        }
    }
}
