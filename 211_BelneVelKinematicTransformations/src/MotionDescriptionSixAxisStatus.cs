using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Interfaces.KinematicMachineServices;

namespace BelneVel.KinematicTransformations
{
    /// <summary>
    /// The posture of a six-axis robot as the controller writes it: Status (bit 0 overhead area,
    /// bit 1 axis 3 at or above its stretched angle, bit 2 axis 5 not positive) and Turn (bit i set
    /// when axis i+1 is negative).
    /// </summary>
    internal class MotionDescriptionSixAxisStatus : IMotionSpecifier
    {
        public const string StatusName = "Status";
        public const string TurnName = "Turn";

        public MotionDescriptionSixAxisStatus()
            : this(2, 2)
        {
        }

        public MotionDescriptionSixAxisStatus(int status, int turn)
        {
            Status = status;
            Turn = turn;
        }

        /// <summary>
        /// The posture from its flags: the three status bits, then the sign of axes 1 to 6.
        /// </summary>
        public MotionDescriptionSixAxisStatus(bool overhead, bool a3AboveStretched, bool a5NotPositive,
            bool a1Negative, bool a2Negative, bool a3Negative, bool a4Negative, bool a5Negative, bool a6Negative)
        {
            Status = (overhead ? 1 : 0) | (a3AboveStretched ? 2 : 0) | (a5NotPositive ? 4 : 0);
            Turn = (a1Negative ? 1 : 0) | (a2Negative ? 2 : 0) | (a3Negative ? 4 : 0)
                | (a4Negative ? 8 : 0) | (a5Negative ? 16 : 0) | (a6Negative ? 32 : 0);
        }

        public int Status { get; set; }

        public int Turn { get; set; }

        public bool TurnA1 => (Turn & 1) != 0;
        public bool TurnA2 => (Turn & 2) != 0;
        public bool TurnA3 => (Turn & 4) != 0;
        public bool TurnA4 => (Turn & 8) != 0;
        public bool TurnA5 => (Turn & 16) != 0;
        public bool TurnA6 => (Turn & 32) != 0;

        /// <summary>
        /// The configuration the kernel library solves for: the status bits.
        /// </summary>
        public int ConvertStatus()
        {
            return Status & 7;
        }

        public IMotionDescriptor CreateDomainObject(IObjectStore objectStore, IKinematicMachine machine)
        {
            var descriptor = (IMotionDescriptor)objectStore.DomainObjectManager.CreateDomainObject(typeof(IMotionDescriptor));
            descriptor.Descriptors.Add(CreateProperty(objectStore, StatusName, Status));
            descriptor.Descriptors.Add(CreateProperty(objectStore, TurnName, Turn));
            return descriptor;
        }

        private static IDomainProperty CreateProperty(IObjectStore objectStore, string name, int value)
        {
            var property = (IDomainProperty)objectStore.DomainObjectManager.CreateDomainObject(typeof(IDomainProperty));
            property.ValueType = typeof(int);
            property.Value = value;
            property.ActualName = name;
            property.DisplayName = name;
            return property;
        }

        public List<IMotionSpecifierProperty> GetProperties()
        {
            return new List<IMotionSpecifierProperty>
            {
                new MotionSpecifierProperty(StatusName, typeof(int), Status, v => Status = Convert.ToInt32(v)),
                new MotionSpecifierProperty(TurnName, typeof(int), Turn, v => Turn = Convert.ToInt32(v))
            };
        }

        /// <summary>
        /// Takes Status and Turn from the descriptor's properties; a missing one keeps its value.
        /// </summary>
        public void InitializeFromDomainObject(IMotionDescriptor descriptor)
        {
            if (descriptor == null)
                return;
            foreach (IDomainProperty property in descriptor.Descriptors)
            {
                string name = property.ActualName ?? property.Name;
                if (string.Equals(name, StatusName, StringComparison.OrdinalIgnoreCase))
                    Status = Convert.ToInt32(property.Value);
                else if (string.Equals(name, TurnName, StringComparison.OrdinalIgnoreCase))
                    Turn = Convert.ToInt32(property.Value);
            }
        }
    }
}
