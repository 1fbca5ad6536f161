/*
 * Extension methods for kinematic machines and nodes: storing images in an "Images" folder of the
 * machine's object-store archive, reading machine-data properties, and walking the kinematic
 * graph. GetEndNodes is the basis of most graph queries. It finds the nodes of a machine that no
 * other node of the same machine is attached to. GetDefaultEndnode picks one of those nodes, and
 * GetLKBase and GetMeasurementTool then search it. Forward kinematics is delegated to an
 * IKinTransFactory service looked up on the machine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using JetBrains.Annotations;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.CoreUtil.Logging;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.KinematicMachineServices;
using BelneVel.AtomsServicesInterfaces.KinematicMachineServices;


using Syritia.Archive;

namespace BelneVel.AtomsServices.ExtensionMethods
{
    public static class KinematicMachineExtensions
    {
        #region Fields

        /// <summary>
        /// Property path shared by GetTrafoName and HasTrafoName.
        /// </summary>
        private const string TrafoNamePath = "Mada/Krc/TrafoName";

        #endregion

        #region Validation and analysis methods

        public static void AddImage(this IKinematicMachine machine, string imagePath)
        {
            string imageName = Path.GetFileName(imagePath);
            // The file is opened read-only with shared read access, and the stream is disposed
            // once the copy into the archive has finished.
            using (var imageStream = File.Open(imagePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                AddImage(machine, imageName, imageStream);
            }
        }

        public static void AddImage(this IKinematicMachine machine, string imageName, Stream image)
        {
            // Resolves the relative path "Images\<name>" against the object store's archive, the
            // same layout GetImage and RemoveImage use.
            IArchiveFile imageFile = ExternalFilesUtilities.GetArchiveFile(machine.GetService<IObjectStore>() as IArchiveFolder, string.Format(@"{0}\{1}", @"Images", imageName), machine);

            // An existing image with the same name is removed and created again, so adding an
            // image under a taken name overwrites it.
            if (imageFile.Exists)
            {
                imageFile.Remove();
            }

            imageFile.Create();
            // Rewinds the stream so the copy starts at its first byte; this requires a seekable
            // stream.
            image.Position = 0;
            ExternalFilesUtilities.CopyFiles(image, imageFile);
        }

        public static DirectoryInfo ExtractMadaFromController(this IKinematicMachine kinematicMachine, IDeviceController controller)
        {
            // Falls back to "KRC4" when there is no controller or its controller type is null or
            // empty.
            string controllerType = controller != null && !string.IsNullOrEmpty(controller.ControllerType) ? controller.ControllerType : "KRC4";
            DirectoryInfo madaDirectory;

            // A firmware version string that System.Version cannot parse makes the Version
            // constructor throw.
            if (controller != null && !string.IsNullOrEmpty(controller.FirmwareVersion))
            {
                madaDirectory = kinematicMachine.ExtractMada(controllerType, new Version(controller.FirmwareVersion));
                if (madaDirectory == null)
                {
                    // If nothing was extracted for the controller's type and version, the
                    // parameterless overload is tried; it overwrites controllerType through its
                    // out parameter.
                    madaDirectory = kinematicMachine.ExtractMada(out controllerType, out var version);
                }
            }
            else
            {
                madaDirectory = kinematicMachine.ExtractMada(out controllerType, out var version);
            }

            return madaDirectory;
        }

        public static IEnumerable<IGeometricFrame> GetAllBasesOfAllNodes(this IKinematicMachine kinematicMachine)
        {
            // The result holds the machine's own frames first, then the frames of each end node in
            // GetEndNodes order; frames on other nodes are not included, and duplicates are kept.
            var result = new List<IGeometricFrame>(kinematicMachine.GeometricFrames);

            foreach (var node in kinematicMachine.GetEndNodes())
            {
                result.AddRange(node.GeometricFrames);
            }

            return result;
        }

        public static IEnumerable<IGeometricTcp> GetAllTcpsOfAllNodes(this IKinematicMachine kinematicMachine)
        {
            // Same collection order as GetAllBasesOfAllNodes, but for TCPs: the machine's own TCPs
            // first, then those of each end node.
            var result = new List<IGeometricTcp>(kinematicMachine.ToolsTcp);

            foreach (var node in kinematicMachine.GetEndNodes())
            {
                result.AddRange(node.ToolsTcp);
            }

            return result;
        }

        public static IDeviceController GetController(this IKinematicMachine kinematicMachine)
        {
            // Returns the first customer of type IDeviceController, or null if there is none.
            var customers = kinematicMachine.GetCustomers(typeof(IDeviceController));
            if (customers.Count > 0)
            {
                return (IDeviceController)customers.First();
            }

            return null;
        }

        public static IKinematicNode GetDefaultEndnode(this IKinematicMachine machine)
        {
            var endnodes = machine.GetEndNodes().ToList();
            // The first end node whose first geometric state has frame or TCP references is
            // preferred; otherwise the last end node is used, and null is returned when there are
            // no end nodes.
            var endnodeWithTcpOrFrame = endnodes.FirstOrDefault(HasTcpOrFrameReferences);

            return endnodeWithTcpOrFrame ?? endnodes.LastOrDefault();
        }

        public static IList<IKinematicNode> GetEndNodes(this IKinematicMachine machine)
        {
            // A node counts as an end node when none of the frame references in any of its
            // geometric states is used by a geometric state of a node of the same machine.
            // Example: in a chain A1 to A6 where each axis references a frame of the previous one,
            // A1 to A5 have such customers, so only A6 is returned.
            var endNodes = new List<IKinematicNode>(1);

            foreach (var node in machine.KinematicNodes)
            {
                var customerFound = false;

                foreach (var state in node.GeometricStates)
                {
                    foreach (IFrameReference frame_ref in state.FrameReferences)
                    {
                        foreach (IGeometricState geoStates in frame_ref.GetCustomers(typeof(IGeometricState)))
                        {
                            // Customers belonging to other machines or to non-node objects do not
                            // stop a node from being an end node.
                            if (geoStates.PhysicalObject is IKinematicNode &&
                                (geoStates.PhysicalObject as IKinematicNode).KinematicMachine == machine)
                            {
                                customerFound = true;
                                // This break and the two below leave all three nested loops as
                                // soon as one customer is found.
                                break;
                            }
                        }

                        if (customerFound)
                        {
                            break;
                        }
                    }

                    if (customerFound)
                    {
                        break;
                    }
                }

                if (!customerFound)
                {
                    endNodes.Add(node);
                }
            }

            return endNodes;
        }

        public static IList<IKinematicMachine> GetHoldingMachinesTillWorld(this IKinematicMachine kinematicMachine)
        {
            // Starts at the parent frame of the first geometric state, so a machine without
            // geometric states throws here.
            var parentFrame = kinematicMachine.GeometricStates[0].ParentFrame;
            var machines = new List<IKinematicMachine>();
            while (parentFrame != null)
            {
                var machine = parentFrame.PhysicalObject as IKinematicMachine;
                if (machine != null)
                {
                    // Machines are inserted at the front, so the list runs from the one nearest
                    // the world to the direct holder. Frames whose physical object is not a
                    // machine add nothing, but the walk up the chain continues.
                    machines.Insert(0, machine);
                }
                parentFrame = parentFrame.GeometricState.ParentFrame;
            }

            return machines;
        }

        public static Stream GetImage(this IKinematicMachine machine, string imageName)
        {
            IArchiveFile imageFile = ExternalFilesUtilities.GetArchiveFile(machine.GetService<IObjectStore>() as IArchiveFolder, @"Images\" + imageName, machine);
            if (imageFile.Exists)
            {
                // The caller owns the returned stream and must dispose it; null means no image
                // with that name exists.
                return imageFile.OpenRead();
            }

            return null;
        }

        public static IEnumerable<string> GetImageNames(this IKinematicMachine machine)
        {
            var imagesFolder = ExternalFilesUtilities.GetExternalFilesRepository(machine.GetService<IObjectStore>(), machine).GetFolder("Images");

            if (!(imagesFolder.Exists))
            {
                // A missing Images folder yields an empty list rather than null.
                return new List<string>(0);
            }

            var retVal = new List<string>(imagesFolder.Files.Count);

            retVal.AddRange(from file in imagesFolder.Files select file.Name);

            return retVal;
        }

        public static IGeometricFrame GetLKBase(this IKinematicMachine kinematicMachine)
        {
            IKinematicNode defaultEndnode = kinematicMachine.GetDefaultEndnode();
            if (defaultEndnode == null)
            {
                return null;
            }

            IDomainObjectList<IGeometricFrame> frames = defaultEndnode.GeometricFrames;
            // Null is returned when there is no default end node or it has no frame named
            // "LK_BASE".
            if (!frames.Contains("LK_BASE"))
            {
                return null;
            }

            return frames["LK_BASE"];
        }

        public static IGeometricTcp GetMeasurementTool(this IKinematicMachine kinematicMachine)
        {
            IKinematicNode defaultEndnode = kinematicMachine.GetDefaultEndnode();
            if (defaultEndnode == null)
            {
                return null;
            }

            // Returns the first TCP of the default end node for which IsRefPin is true, or null.
            return defaultEndnode.ToolsTcp.FirstOrDefault(t => t.IsRefPin());
        }

        /// <summary>
        /// Gets the supply voltage.
        /// </summary>
        /// <returns>Null if unknown</returns>
        public static int? GetSupplyVoltage(this IKinematicMachine kinematicMachine)
        {
            if (kinematicMachine.PropertiesRoot.ContainsProperty("Mada/Krc/SupplyVoltage"))
            {
                var sVoltText = kinematicMachine.PropertiesRoot.GetValue<string>("Mada/Krc/SupplyVoltage");
                // "Undefined" maps to null. Any other value drops its first two characters and
                // parses the rest, so a value whose text from the third character on is "400"
                // yields 400.
                if (sVoltText == "Undefined")
                {
                    return null;
                }
                // A value shorter than two characters throws in Substring, and a non-numeric
                // remainder throws FormatException.
                return Convert.ToInt32(sVoltText.Substring(2));
            }

            return null;
        }

        /// <summary>
        /// computes the TCP position using the forward kinematics of a kinematic machine.
        /// </summary>
        /// <param name="machine">The kinematic machine</param>
        /// <param name="baseFrame">The base frame the positions are related to</param>
        /// <param name="flange">The flange frame</param>
        /// <param name="nodeValues">Values for all kinematic nodes</param>
        /// <returns>The position of the TCP related to the base frame</returns>
        public static Frame GetTcpPosition(this IKinematicMachine machine, Frame baseFrame, IFrameTcpBaseReference flange, Dictionary<IKinematicNode, double> nodeValues)
        {
            IKinTransFactory kinTransFactory = machine.GetService<IKinTransFactory>();
            if (kinTransFactory == null)
            {
                // When the service is missing, a warning is logged and Frame.Zero is returned
                // instead of an exception, so a Frame.Zero result may also mean that no factory
                // was available.
                DebugLogger.WriteWarning("General", "Service not found (" + typeof(IKinTransFactory) + ").", 0);
                return Frame.Zero;
            }

            // Evaluates the forward transform with the given joint values, taking the flange
            // reference as the tool and expressing the result relative to baseFrame.
            return kinTransFactory.GetForward(machine).Transform(nodeValues, flange, baseFrame, null);
        }

        /// <summary>
        /// computes the TCP position using the forward kinematics of a kinematic machine.
        /// </summary>
        /// <param name="machine">The kinematic machine</param>
        /// <param name="baseFrame">The base frame the positions are related to</param>
        /// <param name="tcp">The tcp frame</param>
        /// <param name="nodeValues">Values for all kinematic nodes</param>
        /// <returns>The position of the tcp related to the base frame</returns>
        public static Frame GetTcpPosition(this IKinematicMachine machine, Frame baseFrame, Frame tcp, Dictionary<IKinematicNode, double> nodeValues)
        {
            IKinTransFactory kinTransFactory = machine.GetService<IKinTransFactory>();
            if (kinTransFactory == null)
            {
                DebugLogger.WriteWarning("General", "Service not found (" + typeof(IKinTransFactory) + ").", 0);
                return Frame.Zero;
            }

            // Same as the flange overload, but the tool is passed as a plain Frame.
            return kinTransFactory.GetForward(machine).Transform(nodeValues, tcp, baseFrame, null);
        }

        public static string GetTrafoName(this IKinematicMachine kinematicMachine, bool withoutSupplyVoltage = false)
        {
            if (kinematicMachine == null)
            {
                // A null machine or a missing property both yield an empty string.
                return string.Empty;
            }

            var trafoNameProperty = kinematicMachine.PropertiesRoot.GetProperty(TrafoNamePath);

            var trafoName = trafoNameProperty != null ? (string)trafoNameProperty.Value : string.Empty;

            if (!withoutSupplyVoltage)
            {
                return trafoName;
            }

            // Strips a trailing supply voltage, for example "ABC 400" becomes "ABC".
            return GetTrafoNameWithoutSupplyVoltage(trafoName);
        }

        /// <summary>
        /// Gets the type of the kinematic.
        /// </summary>
        /// <param name="kinematicMachine">The kinematic machine.</param>
        /// <returns>
        /// Return 
        /// Undefined if KinematicType is not avaiable
        /// + 
        /// validated KinematicType
        /// </returns>
        public static KinematicType GetTypeOfKinematic(this IKinematicMachine kinematicMachine)
        {
            KinematicType retVal;

            string kinematicTypeString;

            // An explicit "KinematicType" property takes precedence. Otherwise SER maps to
            // "SixAxisRobot" and every other type maps to "SerialKinematic".
            if (kinematicMachine.ContainsProperty("KinematicType"))
            {
                kinematicTypeString = kinematicMachine.GetPropertyValue<string>("KinematicType");
            }
            else
            {
                kinematicTypeString = kinematicMachine.KinematikType == KinematicTypeEnum.SER ? "SixAxisRobot" : "SerialKinematic";
            }

            // Enum.IsDefined matches names case-sensitively, so a property value in a different
            // case ends up as Undefined.
            if (Enum.IsDefined(typeof(KinematicType), kinematicTypeString))
            {
                retVal = (KinematicType)Enum.Parse(typeof(KinematicType), kinematicTypeString);
            }
            else
            {
                retVal = KinematicType.Undefined;
            }

            return retVal;
        }

        public static Boolean HasTrafoName(this IKinematicMachine kinematicMachine)
        {
            // Checks only that the property exists, not what value it holds.
            return kinematicMachine.PropertiesRoot.ContainsProperty(TrafoNamePath);
        }

        public static bool IsSynchroMoveGun(this IKinematicMachine kinematicMachine)
        {
            // The machine is treated as a synchro-move gun whenever a "GunType" property exists,
            // whatever its value.
            return kinematicMachine.PropertiesRoot.ContainsProperty("GunType");
        }

        public static void RemoveImage(this IKinematicMachine machine, string imageName)
        {
            IArchiveFile imageFile = ExternalFilesUtilities.GetArchiveFile(machine.GetService<IObjectStore>() as IArchiveFolder, @"Images\" + imageName, machine);

            // Removing an image that does not exist does nothing.
            if (imageFile.Exists)
            {
                imageFile.Remove();
            }
        }
        #endregion

        #region Queries

        public static bool IsMultiTrafoKinematic(this IKinematicMachine machine)
        {
            // Returns false when the property is missing.
            return machine.PropertiesRoot.GetValue("Mada/Krc/MultiTrafo", false);
        }

        #endregion


        public static IList<IKinematicNode> GetPreviousNodesAndSelf(this IKinematicNode endNode)
        {
            // Walks from the end node towards the root. At each step it follows the first
            // geometric state whose parent frame belongs to a kinematic node and puts that node in
            // front, so the result ends with endNode. Example: starting at A6 of a chain A1 to A6
            // gives A1 through A6 in order.
            var nodes = new List<IKinematicNode>(6) {endNode};
            // A null parent frame is skipped by the null-conditional, while a parent frame of
            // another reference type makes the explicit cast throw.
            var previousNode = endNode.GeometricStates.Select(s => ((IFrameTcpBaseReference) s.ParentFrame)?.PhysicalObject as IKinematicNode).FirstOrDefault(n => n != null);
            while (previousNode != null)
            {
                nodes.Insert(0, previousNode);
                previousNode = previousNode.GeometricStates.Select(s => ((IFrameTcpBaseReference)s.ParentFrame)?.PhysicalObject as IKinematicNode).FirstOrDefault(n => n != null);
            }
            return nodes;
        }

        public static String GetTransformationName(this IKinematicNode endNode)
        {
            // The transformation name is the machine's display name with the end node's postfix
            // appended, for example "R1" and "_A" give "R1_A".
            return endNode.KinematicMachine.DisplayName + endNode.GetTransformationNamePostfix();
        }

        public static String GetTransformationNamePostfix(this IKinematicNode endNode)
        {
            // The postfix lives on the node's first geometric state; a missing state, missing
            // properties or a missing value all yield an empty string.
            return endNode.GeometricStates?.FirstOrDefault()?.PropertiesRoot?.GetValue("TransformationNamePostfix", String.Empty) ?? String.Empty;
        }

        public static void SetTransformationNamePostfix(this IKinematicNode endNode, String value)
        {
            var state = endNode.GeometricStates.FirstOrDefault();
            if (state == null)
            {
                // Without a geometric state there is nowhere to store the postfix, so the call
                // does nothing.
                return;
            }
            state.PropertiesRoot.SetValue("TransformationNamePostfix", value);
        }

        internal static string GetTrafoNameWithoutSupplyVoltage(string trafoName)
        {
            if (string.IsNullOrEmpty(trafoName))
            {
                return trafoName;
            }

            // Only these five voltages are stripped.
            var voltages = new[] { "230", "380", "400", "440", "480" };

            // The doubled braces are escaped for string.Format, giving the pattern
            // \s{1}(230|380|400|440|480)$. The voltage must be the last text and follow exactly
            // one whitespace character, so "ABC400" and "ABC 4000" stay unchanged.
            var supplyVoltageRegEx = new Regex(string.Format(@"\s{{1}}({0})$", string.Join("|", voltages)));
            // Trim removes any whitespace left around the name after the suffix is cut.
            return supplyVoltageRegEx.Replace(trafoName, string.Empty).Trim();
        }

        private static bool HasTcpOrFrameReferences(IKinematicNode node)
        {
            if (node.GeometricStates == null || node.GeometricStates.Count <= 0)
            {
                return false;
            }

            // Only the first geometric state is examined; null reference collections count as
            // empty.
            var firstGeometricState = node.GeometricStates[0];

            var hasFrameReferences = firstGeometricState.FrameReferences != null && firstGeometricState.FrameReferences.Count > 0;
            var hasTcpReferences = firstGeometricState.TcpReferences != null && firstGeometricState.TcpReferences.Count > 0;

            return hasFrameReferences || hasTcpReferences;
        }

        public static RdcType GetPreferredRdc([NotNull] this IKinematicMachine kinematicMachine)
        {
            if (kinematicMachine == null)
            {
                throw new ArgumentNullException("kinematicMachine");
            }

            if (!kinematicMachine.IsRobot)
            {
                throw new NotSupportedException("Only robots are supported.");
            }

            var preferredRdcProperty = kinematicMachine.PropertiesRoot.GetProperty("PreferredRdc");
            if (preferredRdcProperty != null)
            {
                try
                {
                    var rdcString = preferredRdcProperty.Value as string;
                    if (rdcString != null)
                    {
                        // The name is parsed case-insensitively. A missing property, a non-string
                        // value, or a name Enum.Parse rejects with an ArgumentException all fall
                        // through to Standard.
                        return (RdcType)Enum.Parse(typeof(RdcType), rdcString, true);
                    }
                }
                catch (ArgumentException) { }
            }

            return RdcType.Standard;
        }
    }
}
