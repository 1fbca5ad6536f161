/*
 * Assigns and checks tool and base numbers for the references of one controller. Numbers fall into
 * two separate pools: the tool pool holds ordinary TCP references and workpiece frame references,
 * and the base pool holds external-tool TCP references and non-workpiece frame references.
 * ComputeToolAndBaseNumbers first records every index above 0 in its pool. It then gives each
 * unnumbered reference the smallest free number in that pool and writes it back onto the
 * reference. Validate checks the tool and base counts against their allowed ranges, then rejects
 * any pool member with index 0 and any index used twice within one pool, throwing
 * ToolBaseManagementException with a resource key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.ToolBaseManagement.Contracts;
using JetBrains.Annotations;

namespace BelneVel.ToolBaseManagement.FileHandling
{
    /// <summary>Manages tool and base numbers</summary>
    public class ToolBaseNumberManager : IToolBaseNumberManager
    {
        /// <summary>
        /// Decides pool membership through IsExternalTool and IsWorkPiece, and supplies the
        /// references, counts and count ranges for a controller.
        /// </summary>
        private readonly IToolBaseManagement toolBaseManagement;

        /// <summary>Initializes a new instance of the ToolBaseNumberManager</summary>
        /// <param name="toolBaseManagement">The tool base management</param>
        public ToolBaseNumberManager([NotNull] IToolBaseManagement toolBaseManagement)
        {
            // [NotNull] is not enforced at runtime, so a null is rejected here rather than on
            // first use.
            if (toolBaseManagement == null)
            {
                throw new ArgumentNullException("toolBaseManagement");
            }

            this.toolBaseManagement = toolBaseManagement;
        }

        /// <summary>Computes tool and base numbers</summary>
        /// <param name="deviceController">The device controller</param>
        public void ComputeToolAndBaseNumbers(IDeviceController deviceController)
        {
            // Get all references that are relevent for this controller and compute tool and base numbers.
            var references = GetAllReferences(deviceController);
            // The combined list still passes through EnsureSameController, which throws if any
            // gathered reference has no controller reachable through a kinematic node.
            this.ComputeToolAndBaseNumbers(references);
        }

        /// <summary>Computes tool and base numbers</summary>
        /// <param name="references">Collection of frame and tcp references</param>
        /// <exception cref="ArgumentNullException">references is null</exception>
        /// <exception cref="InvalidOperationException">The references have different controllers or not all references have a controller</exception>
        public void ComputeToolAndBaseNumbers(IList<IFrameTcpBaseReference> references)
        {
            // This throws before any index is touched if references mix controllers or one has
            // none. An empty list passes, and the method then changes nothing.
            EnsureSameController(references);

            // Get all references with a tool or base number index bigger than 0.
            var referencesWithIndex = references.Where(r => r.Index > 0);

            // Get all references with no tool or base number index.
            var referencesWithoutIndex = references.Where(r => r.Index <= 0);

            // Both Where queries are lazy. The first is fully consumed before the second loop
            // writes indices, and the second tests each index before it is written, so assignments
            // cannot move a reference between the two sets.
            var toolNumbers = new List<int>();
            // Existing indices are added as they are, so duplicates already present stay
            // duplicated here; only Validate reports them.
            var baseNumbers = new List<int>();

            // Collect used tool and base numbers and remove them from the list of numbers that can be used for referencesWithoutIndex.
            foreach (var reference in referencesWithIndex)
            {
                // References that are neither TCP nor frame references are skipped both here and
                // in the assignment loop.
                var tcpReference = reference as ITcpReference;
                if (tcpReference != null)
                {
                    // External tools take their numbers from the base pool, not the tool pool.
                    if (this.toolBaseManagement.IsExternalTool(tcpReference))
                    {
                        baseNumbers.Add(tcpReference.Index);
                    }
                    else
                    {
                        toolNumbers.Add(tcpReference.Index);
                    }
                }
                else
                {
                    // A workpiece frame takes a tool number, and any other frame takes a base
                    // number.
                    var frameReference = reference as IFrameReference;
                    if (frameReference != null)
                    {
                        (this.toolBaseManagement.IsWorkPiece(frameReference) ? toolNumbers : baseNumbers).Add(frameReference.Index);
                    }
                }
            }

            // Set unique number for references without a tool or base number.
            foreach (var reference in referencesWithoutIndex)
            {
                // References are processed in list order, and each new number is added to its pool
                // at once, so two unnumbered references in one pool never share a number. For
                // example, with a tool pool of {1, 2, 4}, the first new tool gets 3 and the next
                // gets 5.
                var tcpReference = reference as ITcpReference;
                if (tcpReference != null)
                {
                    if (this.toolBaseManagement.IsExternalTool(tcpReference))
                    {
                        var index = this.GetNextFreeNumber(baseNumbers);

                        tcpReference.Index = index;
                        baseNumbers.Add(tcpReference.Index);
                    }
                    else
                    {
                        var index = this.GetNextFreeNumber(toolNumbers);

                        tcpReference.Index = index;
                        toolNumbers.Add(tcpReference.Index);
                    }
                }
                else
                {
                    var frameReference = reference as IFrameReference;
                    if (frameReference != null)
                    {
                        // Uses the same pool choice as the collection loop, so new numbers avoid
                        // those already held by existing workpieces or bases.
                        var numbers = this.toolBaseManagement.IsWorkPiece(frameReference) ? toolNumbers : baseNumbers;
                        var index = this.GetNextFreeNumber(numbers);

                        frameReference.Index = index;
                        numbers.Add(frameReference.Index);
                    }
                }
            }
        }

        /// <summary>Validates the tool and base numbers</summary>
        /// <param name="controller">The robot or basic machine</param>
        /// <exception cref="ToolBaseManagementException">There are problems with the tool or base indices. The Parameters property stores more informations.</exception>
        public void Validate(IDeviceController controller)
        {
            // Ensure that tools and bases count values are in range
            this.ValidateToolsAndBasesCount(controller);

            // Retrieve all references
            var references = this.GetAllReferences(controller);

            // Validate tool indices
            this.ValidateToolIndices(references);

            // Validate base indices
            this.ValidateBaseIndices(references);
        }

        /// <summary>
        /// Gathers the base pool, made of external-tool TCPs and non-workpiece frames, then checks
        /// it for unassigned and duplicate indices.
        /// </summary>
        internal void ValidateBaseIndices(List<IFrameTcpBaseReference> references)
        {
            IList<IFrameTcpBaseReference> basesReferences = new List<IFrameTcpBaseReference>();

            // No tool should be present
            foreach (var reference in references)
            {
                if (reference is ITcpReference)
                {
                    var tcpReference = (ITcpReference)reference;
                    if (this.toolBaseManagement.IsExternalTool(tcpReference))
                    {
                        basesReferences.Add(reference);
                    }
                }
                else
                {
                    // Every reference that is not a TCP reference is expected to be a frame
                    // reference here.
                    if (!this.toolBaseManagement.IsWorkPiece((IFrameReference)reference))
                    {
                        basesReferences.Add(reference);
                    }
                }
            }

            // Only an index of exactly 0 counts as unassigned, and only the first such reference
            // is reported. An external-tool TCP raises UnassignedToolIndex and a frame raises
            // UnassignedBaseIndex, each with the display name or an empty string.
            var references0 = basesReferences.FirstOrDefault(t => t.Index == 0);
            if (references0 != null)
            {
                var displayName = references0.DisplayName ?? string.Empty;
                if (references0 is ITcpReference)
                {
                    throw new ToolBaseManagementException("UnassignedToolIndex", displayName);
                }

                throw new ToolBaseManagementException("UnassignedBaseIndex", displayName);
            }

            // Perform the duplicate check
            foreach (IGrouping<int, IFrameTcpBaseReference> group in basesReferences.GroupBy(t => t.Index))
            {
                // The first index shared by two or more base-pool members throws with that index;
                // two bases numbered 3, for example, give DuplicateBaseIndex(3). The pools are
                // checked separately, so one number may appear once in each.
                if (group.Count() > 1)
                {
                    throw new ToolBaseManagementException("DuplicateBaseIndex", group.Key);
                }
            }
        }

        /// <summary>
        /// Mirrors ValidateBaseIndices for the tool pool of ordinary TCPs and workpiece frames.
        /// Validate runs this check first, so tool errors are reported before base errors.
        /// </summary>
        internal void ValidateToolIndices(IList<IFrameTcpBaseReference> references)
        {
            IList<IFrameTcpBaseReference> toolReferences = new List<IFrameTcpBaseReference>();

            // No BASE should be present
            foreach (var reference in references)
            {
                if (reference is ITcpReference)
                {
                    var tcpReference = (ITcpReference)reference;
                    if (!this.toolBaseManagement.IsExternalTool(tcpReference))
                    {
                        toolReferences.Add(reference);
                    }
                }
                else
                {
                    if (this.toolBaseManagement.IsWorkPiece((IFrameReference)reference))
                    {
                        toolReferences.Add(reference);
                    }
                }
            }

            // Workpiece frames in the tool pool also report UnassignedToolIndex, with their
            // display name.
            var references0 = toolReferences.FirstOrDefault(t => t.Index == 0);
            if (references0 != null)
            {
                var displayName = references0.DisplayName ?? string.Empty;

                throw new ToolBaseManagementException("UnassignedToolIndex", displayName);
            }

            // Perform the duplicate check
            foreach (IGrouping<int, IFrameTcpBaseReference> group in toolReferences.GroupBy(t => t.Index))
            {
                // Any tool-pool index held by more than one reference throws DuplicateToolIndex
                // with that index.
                if (group.Count() > 1)
                {
                    throw new ToolBaseManagementException("DuplicateToolIndex", group.Key);
                }
            }
        }

        /// <summary>
        /// Every reference, the first included, is compared with Equals against the first
        /// reference's controller. If the first has no controller, the loop throws on it, naming
        /// its runtime type.
        /// </summary>
        private void EnsureSameController(IList<IFrameTcpBaseReference> references)
        {
            if (!references.Any())
            {
                // Nothing to compute.
                return;
            }

            var controller = this.GetController(references[0]);
            foreach (var reference in references)
            {
                var controllerForReference = this.GetController(reference);
                if (controllerForReference == null)
                {
                    throw new InvalidOperationException($"{reference.GetType().Name} must have a controller");
                }

                if (!controllerForReference.Equals(controller))
                {
                    throw new InvalidOperationException("All frame references must have the same controller");
                }
            }
        }

        /// <summary>
        /// Concatenates TCP references, frame references, undefined tools and undefined bases in
        /// that order. The capacity is the sum of the four counts, and OfType drops any element
        /// that does not implement IFrameTcpBaseReference.
        /// </summary>
        private List<IFrameTcpBaseReference> GetAllReferences(IDeviceController deviceController)
        {
            var tcpReferences = toolBaseManagement.GetAllTcpReferences(deviceController);
            var frameReferences = toolBaseManagement.GetAllFrameReferences(deviceController);
            var undefinedTools = toolBaseManagement.GetAllUndefinedTools(deviceController);
            var undefinedBases = toolBaseManagement.GetAllUndefinedBases(deviceController);

            List<IFrameTcpBaseReference> references = new List<IFrameTcpBaseReference>(
                tcpReferences.Count + frameReferences.Count + undefinedTools.Count + undefinedBases.Count);
            references.AddRange(tcpReferences.OfType<IFrameTcpBaseReference>());
            references.AddRange(frameReferences.OfType<IFrameTcpBaseReference>());
            references.AddRange(undefinedTools.OfType<IFrameTcpBaseReference>());
            references.AddRange(undefinedBases.OfType<IFrameTcpBaseReference>());
            return references;
        }

        /// <summary>
        /// A controller is found only when the physical object is a kinematic node; otherwise, or
        /// when the machine or controller is missing, null is returned.
        /// </summary>
        private IDeviceController GetController(ITcpReference tcpReference)
        {
            return (tcpReference.PhysicalObject as IKinematicNode)?.KinematicMachine?.Controller;
        }

        private IDeviceController GetController(IFrameReference frameReference)
        {
            return (frameReference.PhysicalObject as IKinematicNode)?.KinematicMachine?.Controller;
        }

        /// <summary>
        /// Returns null for references of neither kind, which EnsureSameController treats as a
        /// missing controller.
        /// </summary>
        private IDeviceController GetController(IFrameTcpBaseReference reference)
        {
            var tcp = reference as ITcpReference;
            if (tcp != null)
            {
                return this.GetController(tcp);
            }

            var frame = reference as IFrameReference;
            if (frame != null)
            {
                return this.GetController(frame);
            }

            return null;
        }

        /// <summary>
        /// Scans upward from 1 and returns the smallest positive integer not in the list. For
        /// example, {1, 2, 4} gives 3 and an empty list gives 1. The loop ends because the list is
        /// finite.
        /// </summary>
        private int GetNextFreeNumber(List<int> numbers)
        {
            // Start with number 1 and increment until we finid an unused number.
            for (var i = 1; ; ++i)
            {
                if (!numbers.Contains(i))
                {
                    return i;
                }
            }
        }

        /// <summary>
        /// The tool count is checked first, so an out-of-range tool count throws
        /// InvalidToolsCountValue without the base count being examined.
        /// </summary>
        private void ValidateToolsAndBasesCount(IDeviceController controller)
        {
            var toolsCount = toolBaseManagement.GetToolsCount(controller);
            if (!toolBaseManagement.GetToolsCountRange().Contains(toolsCount))
            {
                throw new ToolBaseManagementException("InvalidToolsCountValue");
            }

            var basesCount = toolBaseManagement.GetBasesCount(controller);
            if (!toolBaseManagement.GetBasesCountRange().Contains(basesCount))
            {
                throw new ToolBaseManagementException("InvalidBasesCountValue");
            }
        }
    }
}
