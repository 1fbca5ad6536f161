/*
 * Stores measured frames per kinematic machine in a controller's property store. Each machine gets
 * a node under the measurement data root, named by the MD5 hash of its object path, that holds
 * both the machine id and the measured frame. The domain object provider converts between machines
 * and ids in both directions. Reads, writes and deletes hash the id the same way, so they all
 * reach the same node.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.DataAccess
{
    /// <summary>
    ///     Provides access to the measurement data stored in the ProperyStore.
    /// </summary>
    public class MeasurementDataAccessor : IMeasurementDataAccessor
    {
        private const string FramePath = "\\MeasuredFrame";
        private const string MachineIdPath = "\\MachineId";
        private const string MeasurementDataPath = "RoboTeam\\MeasurementData";
        private readonly IDomainObjectProvider domainObjectProvider;
        private readonly IPropertiesAccessor propertiesAccessor;

        public MeasurementDataAccessor(IPropertiesAccessor propertiesAccessor,
                                       IDomainObjectProvider domainObjectProvider)
        {
            this.propertiesAccessor = propertiesAccessor;
            this.domainObjectProvider = domainObjectProvider;
        }

        /// <summary>
        /// Walks every child node of the root and reads the frame and machine id relative to that
        /// node. Nodes whose machine no longer resolves are skipped. Two nodes that resolve to the
        /// same machine make Dictionary.Add throw.
        /// </summary>
        public IDictionary<IKinematicMachine, Frame> GetAllMeasurementData()
        {
            var data = new Dictionary<IKinematicMachine, Frame>();
            foreach (var measurementSet in propertiesAccessor.GetChildPropertyNodes(MeasurementDataPath))
            {
                var frame = propertiesAccessor.GetPropertyValue<Frame>(FramePath, measurementSet);
                string machineId = propertiesAccessor.GetPropertyValue<string>(MachineIdPath, measurementSet);
                var machine = domainObjectProvider.GetDomainObjectById<IKinematicMachine>(machineId);
                if (machine != null)
                {
                    data.Add(machine, frame);
                }
            }

            return data;
        }

        public Frame? GetMeasurementData(IKinematicMachine machine)
        {
            return GetMeasurementData(domainObjectProvider.GetId(machine));
        }

        public Frame? GetMeasurementData(string machineId)
        {
            // The id is hashed as given, so it must match the path GetId produced when the data
            // was written. A differently formatted id finds no node and yields null.
            var path = GetMeasureFramePath(GetMd5Hash(machineId));
            if (propertiesAccessor.PropertyExists(path))
            {
                return propertiesAccessor.GetPropertyValue<Frame>(path);
            }

            return null;
        }

        public void RemoveInvalidMeasurementData()
        {
            throw new System.NotSupportedException();
        }

        public void RemoveMeasurementData(IKinematicMachine machine)
        {
            if (machine == null)
            {
                throw new System.InvalidOperationException("machine must not be null");
            }

            // Deletes the whole machine node, which removes both the stored id and the frame.
            var path = GetMachinePath(GetMd5Hash(domainObjectProvider.GetId(machine)));
            if (propertiesAccessor.PropertyExists(path))
            {
                propertiesAccessor.DeleteProperty(path);
            }
        }

        public void RemoveMeasurementData(string machineId)
        {
            // An id that does not resolve gives null, which makes the overload above throw
            // InvalidOperationException. SetMeasurementData with a string id behaves the same way.
            RemoveMeasurementData(domainObjectProvider.GetDomainObjectById<IKinematicMachine>(machineId));
        }

        public void RemoveMeasurementData()
        {
            propertiesAccessor.DeleteChildNodes(MeasurementDataPath);
        }

        public void SetMeasurementData(IKinematicMachine machine, Frame frame)
        {
            if (machine == null)
            {
                throw new System.InvalidOperationException("machine must not be null");
            }

            var machineId = domainObjectProvider.GetId(machine);
            var hash = GetMd5Hash(machineId);
            // create node with machine id if it does not exist
            var machineIdPath = GetMachineIdPath(hash);
            // The id is written only once per node; later calls only overwrite the frame.
            if (!propertiesAccessor.PropertyExists(machineIdPath))
            {
                propertiesAccessor.SetPropertyValue(machineIdPath, machineId);
            }

            // store frame measurement data
            var path = GetMeasureFramePath(hash);
            propertiesAccessor.SetPropertyValue(path, frame);
        }

        public void SetMeasurementData(string machineId, Frame frame)
        {
            SetMeasurementData(domainObjectProvider.GetDomainObjectById<IKinematicMachine>(machineId), frame);
        }

        private static string GetMachineIdPath(string hash)
        {
            return GetMachinePath(hash) + MachineIdPath;
        }

        private static string GetMachinePath(string hash)
        {
            return $"{MeasurementDataPath}\\{hash}";
        }

        /// <summary>
        /// BitConverter.ToString renders the 16 digest bytes as uppercase hex pairs joined by
        /// hyphens, giving a 47-character node name: 32 digits plus 15 hyphens. A null or empty id
        /// skips hashing and yields an empty string.
        /// </summary>
        private static string GetMd5Hash(string machineId)
        {
            if (string.IsNullOrEmpty(machineId))
            {
                return string.Empty;
            }

            var cryptoProvider = new MD5CryptoServiceProvider();
            var buffer = Encoding.Default.GetBytes(machineId);
            return System.BitConverter.ToString(cryptoProvider.ComputeHash(buffer));
        }

        private static string GetMeasureFramePath(string hash)
        {
            return GetMachinePath(hash) + FramePath;
        }
    }
}
