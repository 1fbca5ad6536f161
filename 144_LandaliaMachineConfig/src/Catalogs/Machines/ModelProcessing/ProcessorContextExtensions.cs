/*
 * Derives positional facts for a context by climbing its ParentContext chain: axis index and
 * number, the enclosing MachineVariant, whether it sits in a slave drive and at which index, and a
 * GetMadaCmsId result that depends on the axis number. Each search stops at the nearest matching
 * ancestor. A search that finds no matching ancestor returns -1 or null.
 */
using Google.Protobuf.Reflection;
using Landalia.MachineConfig.Model;
using System;

namespace Landalia.MachineConfig.Catalogs.Machines.ModelProcessing
{
    public static class ProcessorContextExtensions
    {
        public static int GetAxisIndex(this IProcessorContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // child trails one step behind parent. When an ancestor's field is of Axis type, child
            // is the context inside that Axis, and its list index is that Axis's position among
            // its siblings.
            var child = context;
            for (var parent = context.ParentContext; parent != null; parent = parent.ParentContext)
            {
                if (parent.FieldDescriptor.IsMessage()
                    && parent.FieldDescriptor.MessageType == Axis.Descriptor)
                {
                    return child.GetListIndex();
                }

                child = parent;
            }

            return -1;
        }


        public static int GetAxisNumber(this IProcessorContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var child = context;
            for (var parent = context.ParentContext; parent != null; parent = parent.ParentContext)
            {
                if (parent.FieldDescriptor.IsMessage()
                    && parent.FieldDescriptor.MessageType == Axis.Descriptor)
                {
                    // One-based form of GetAxisIndex, so the third Axis gives 3. An Axis ancestor
                    // that is not found in a list yields 0 here, since -1 + 1 is 0, while having
                    // no Axis ancestor yields -1.
                    return child.GetListIndex() + 1;
                }

                child = parent;
            }

            return -1;
        }


        public static MachineVariant GetMachineVariant(this IProcessorContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // The search starts at the context itself, not its parent, so a field directly on a
            // MachineVariant returns that variant.
            for (var parent = context; parent != null; parent = parent.ParentContext)
            {
                if (parent.Message is MachineVariant machineVariant)
                {
                    return machineVariant;
                }
            }

            return null;
        }


        public static int GetToolMotorIndex(this IProcessorContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            return 0;
        }


        /// <summary>
        /// Determines the madaCmsId from a mada value in the given context.
        /// </summary>
        /// <param name="context">The processor context.</param>
        /// <returns>The madaCmsId value from the context.</returns>
        public static string GetMadaCmsId(this IProcessorContext context)
        {
            int axisNumber = context.GetAxisNumber();
            // A positive number means an Axis ancestor was found. Zero or -1 fall back to the
            // overload without an axis number.
            if (axisNumber > 0)
            {
                return context.FieldDescriptor.GetMadaCmsId(axisNumber);
            }

            return context.FieldDescriptor.GetMadaCmsId();
        }
        

        /// <summary>
        /// Gets the index of the Drive container in the current slave drive.
        /// </summary>
        /// <param name="context">Current processor context.</param>
        /// <returns>The index of the Drive container.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="context"/> is <see langword="null"/>.</exception>
        public static int GetSlaveDriveIndex(this IProcessorContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (!context.IsSlaveDrive())
            {
                return -1;
            }

            // A context whose own message is a Drive counts as the node itself. Otherwise the
            // nearest ancestor holding a Drive is used, and its list position is the result.
            var slaveNodeContext = context.Message is Drive ? context : context.GetParent<Drive>();

            return slaveNodeContext?.GetListIndex() ?? -1;
        }


        /// <summary>
        /// Determines whether the context is in a slave drive.
        /// </summary>
        /// <param name="context">Current processor context.</param>
        /// <returns><see langword="true"/>, if <paramref name="context" /> is a slave drive; otherwise, <see langword="false"/>.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="context"/> is <see langword="null"/>.</exception>
        public static bool IsSlaveDrive(this IProcessorContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // Both descriptors are compared by identity during the upward walk, and whichever one
            // is met first decides the answer.
            var driveFieldDescriptor = Axis.Descriptor.FindFieldByNumber(3);
            var slaveNodesFieldDescriptor = Drive.Descriptor.FindFieldByNumber(9);

            for (var parent = context.ParentContext; parent != null; parent = parent.ParentContext)
            {
                // Meeting the Axis field 3 first means the nearest Drive belongs directly to an
                // Axis, so the result is false. Meeting Drive field 9 first means the context is
                // nested in that list.
                if (parent.FieldDescriptor == driveFieldDescriptor)
                {
                    return false;
                }

                if (parent.FieldDescriptor == slaveNodesFieldDescriptor)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Unlike GetMachineVariant, the search starts at the parent, so the context's own message
        /// is skipped.
        /// </summary>
        private static IProcessorContext GetParent<T>(this IProcessorContext context)
        {
            for (var parent = context.ParentContext; parent != null; parent = parent.ParentContext)
            {
                if (parent.Message is T)
                {
                    return parent;
                }
            }

            return null;
        }
    }
}
