/*
 * Warns when a DeviceNet master node in a controller's field bus tree has no DeviceNet device
 * among its direct children, at most once per controller. FindDeviceNetMasters searches the whole
 * tree depth first, so masters nested under other nodes are found. ValidateCore stops at the first
 * master without a slave. The warning has IsError false, so it never blocks code generation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration.Contracts;
using JetBrains.Annotations;

namespace BelneVel.CodeGeneration.CodeGeneration.Rules
{
    public class DeviceNetMasterHasSlaveRule : ICodeGenerationRule
    {
        private const string DeviceNetSlaveNotFoundResourceKey = "RuleValidationNoSlaveFoundForDeviceNetMaster";

        /// <summary>
        /// Master and device nodes are recognized by this bus category GUID combined with their
        /// node type.
        /// </summary>
        private static Guid DeviceNetGuid
        {
            get
            {
                return new Guid("0DC265AA-3E13-433f-8A96-ABE1C2031345");
            }
        }

        /// <summary>
        /// The null check runs eagerly here, whereas inside the ValidateCore iterator it would be
        /// deferred until enumeration.
        /// </summary>
        public IEnumerable<RuleValidationResult> Validate([NotNull]IRuleParameter ruleParameter)
        {
            if (ruleParameter == null)
            {
                throw new ArgumentNullException("ruleParameter");
            }

            return ValidateCore(ruleParameter);
        }

        private static IEnumerable<IFieldBusNode> FindDeviceNetMasters(IEnumerable<IFieldBusNode> nodes)
        {
            foreach (var node in nodes)
            {
                if (IsDeviceNetMaster(node))
                {
                    yield return node;
                }

                // Recursion continues into every node's children, a master's included, so a master
                // below another master is yielded after its parent.
                foreach (var deviceNetMaster in FindDeviceNetMasters(node.ChildNodes))
                {
                    if (deviceNetMaster != null)
                    {
                        yield return deviceNetMaster;
                    }
                }
            }
        }

        /// <summary>
        /// Only the given nodes are checked, not their descendants: a device two levels below the
        /// master does not count.
        /// </summary>
        private static bool HasDeviceNetSlave(IEnumerable<IFieldBusNode> nodes)
        {
            return nodes.Any(IsDeviceNetSlave);
        }

        private static bool IsDeviceNetMaster(IFieldBusNode node)
        {
            return node.CompositeFieldBusDescription != null &&
                   node.CompositeFieldBusDescription.NodeType == FieldBusNodeType.Master &&
                   node.CompositeFieldBusDescription.BusCategoryValue == DeviceNetGuid;
        }

        private static bool IsDeviceNetSlave(IFieldBusNode node)
        {
            return node.CompositeFieldBusDescription != null &&
                   node.CompositeFieldBusDescription.NodeType == FieldBusNodeType.Device &&
                   node.CompositeFieldBusDescription.BusCategoryValue == DeviceNetGuid;
        }

        private IEnumerable<RuleValidationResult> ValidateCore(IRuleParameter parameter)
        {
            foreach (var controller in parameter.DeviceControllers)
            {
                foreach (var deviceNetMaster in FindDeviceNetMasters(controller.FieldBusNodes))
                {
                    if (deviceNetMaster != null && !HasDeviceNetSlave(deviceNetMaster.ChildNodes))
                    {
                        yield return new RuleValidationResult { MessageKey = DeviceNetSlaveNotFoundResourceKey, IsError = false };
                        // Once one master without a slave is found, the controller's remaining
                        // masters are skipped; two slaveless masters on one controller give one
                        // warning.
                        break;
                    }
                }
            }
        }
    }
}
