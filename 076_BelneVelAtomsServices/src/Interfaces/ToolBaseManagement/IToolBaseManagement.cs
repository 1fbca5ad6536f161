using System;
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.Interfaces.ToolBaseManagement
{
    /// <summary>
    /// Defines a service to create and modify frames (DS2 terminology) aka bases (R1 terminology)
    /// and tcps (DS2 terminolgy) aka tools (R1 terminology).
    /// During creation, notification of existing frames and tcps with the same name will be send to the user.
    /// All tools and bases are determined by their index in the contoller.
    /// All geometric object are determined by their flanges.
    /// The logic of this service does not depend on any GUI technology.
    /// </summary>
    public interface IToolBaseManagement
    {
        /// <summary>
        /// Raised when a base or tool changes. Handlers receive a FrameChangedEventArgs that
        /// describes the change. Members below that mention a device controller take it as the
        /// scope for their query or change. Members that take an index address tools and bases by
        /// their position in the controller configuration. The CreateBase and CreateTool overloads
        /// that take an index calculate a new index when the value is less than 1. Subscribers
        /// should not assume which thread raises this event, because the contract does not state
        /// it.
        /// </summary>
        event EventHandler<FrameChangedEventArgs> FrameChanged;

        /// <summary>
        /// Gets or sets whether code completion is enabled when tools and bases are reset.
        /// </summary>
        bool IsCodeCompletionEnabledOnToolBaseReset { get; set; }

        /// <summary>
        /// Gets or sets whether messages are suppressed when tools and bases are reset.
        /// </summary>
        bool IsMessageSuppressedOnToolBaseReset { get; set; }

        /// <summary>
        /// Returns a list of all tool which are not used by any machine. 
        /// </summary>
        /// <param name="controller">The <see cref="IDeviceController"/>
        /// for which all unassigned tools should be retuned.</param>
        /// <returns>A list of unassigned tools.</returns>
        IList<ITcpReference> GetUnassignedTools(IDeviceController controller);

        /// <summary>
        /// Returns a list of all tools, which are not assigned to an <see cref="IMachine"/>.
        /// </summary>
        /// <param name="controller">The device controller where the tools are searched.</param>
        /// <returns>List of all custom tools, which are not assigned to an <see cref="IMachine"/>.</returns>
        IList<ITcpReference> GetAllUndefinedTools(IDeviceController controller);

        /// <summary>
        /// Returns a list of all bases which are not used by any machine. 
        /// </summary>
        /// <param name="controller">The <see cref="IDeviceController"/>
        /// for which all unassigned bases should be retuned.</param>
        /// <returns>A list of unassigned bases.</returns>
        IList<IFrameReference> GetUnassignedBases(IDeviceController controller);

        /// <summary>
        /// Returns a list of all bases, which are not assigned to an <see cref="IMachine"/>.
        /// </summary>
        /// <param name="controller">>The device controller where the bases are searched.</param>
        /// <returns>List of all custom bases, which are not assigned to an <see cref="IMachine"/>.</returns>
        IList<IFrameReference> GetAllUndefinedBases(IDeviceController controller);

        /// <summary>
        /// Returns all tool indices that are available for use.
        /// </summary>
        /// <param name="controller">The device controller instance to query.</param>
        /// <returns>The list of available tool indices.</returns>
        IList<int> GetToolAvailableIndixes(IDeviceController controller);

        /// <summary>
        /// Returns the tools of a given device controller instance.
        /// </summary>
        /// <param name="controller">The device controller instance to query.</param>
        /// <returns>The tools of the given device controller instance.</returns>
        IEnumerable<IFrameTcpBaseReference> GetTools(IDeviceController controller);

        /// <summary>
        /// Returns the number of tools (Flange TCPs) in a given device controller instance.
        /// </summary>
        /// <param name="deviceController">The device controller instance to query</param>
        /// <returns>The number of tools (Flange TCPs) stored in the given 
        /// device controller instance</returns>
        int GetToolsCount(IDeviceController deviceController);

        /// <summary>
        /// Returns all base indices that are available for use.
        /// </summary>
        /// <param name="controller">The device controller instance to query.</param>
        /// <returns>The list of available tool indices.</returns>
        IList<int> GetBaseAvailableIndixes(IDeviceController controller);

        /// <summary>
        /// Returns the bases of a given device controller instance.
        /// </summary>
        /// <param name="controller">The device controller instance to query.</param>
        /// <returns>The bases of the given device controller instance.</returns>
        IEnumerable<IFrameTcpBaseReference> GetBases(IDeviceController controller);

        /// <summary>
        /// Returns the number of bases (flanges) in a given device controller instance.
        /// </summary>
        /// <param name="deviceController">The device controller instance to query</param>
        /// <returns>The number of bases (flanges) stored in the given 
        /// device controller instance</returns>
        int GetBasesCount(IDeviceController deviceController);

        /// <summary>
        /// Try to find all external tools (Type=EXTERN) in <paramref name="controller"/>.
        /// </summary>
        /// <param name="controller">The device controller where to search.</param>
        IList<ITcpReference> GetAllExternalTcpReferences(IDeviceController controller);

        /// <summary>
        /// Try to find all non external tools (Type<>EXTERN) in <paramref name="controller"/>.
        /// </summary>
        /// <param name="controller">The device controller where to search. </param>
        /// <returns>List of all custom non external tools (Type<>EXTERN) in <paramref name="controller"/>.</returns>
        IList<ITcpReference> GetAllNonExternalTcpReferences(IDeviceController controller);

        /// <summary>
        /// Return all tools in <paramref name="controller"/>.
        /// </summary>
        /// <param name="controller">The device controller where to search.</param>
        /// <returns>List of all custom tools in <paramref name="controller"/>.</returns>
        IList<ITcpReference> GetAllTcpReferences(IDeviceController controller);

        /// <summary>
        /// Return all <see cref="Frame"/> bases in <paramref name="controller"/>, which are not assigned with an workpiece robot.
        /// </summary>
        /// <param name="controller">The device controller where to search.</param>
        /// <returns>List of all Frame bases in <paramref name="controller"/>,
        /// which are not assigned with an workpiece robot.</returns>
        IList<IFrameReference> GetAllNonWorkpieceReferences(IDeviceController controller);

        /// <summary>
        /// Retrieves all frame references that were assigned with the type BASE_WORKPIECE.
        /// </summary>
        /// <param name="controller">The controller</param>
        /// <returns>A list instance containing all workpiece framereferences</returns>
        IList<IFrameReference> GetAllWorkpieceReferences(IDeviceController controller);

        /// <summary>
        /// Retrieves all frame references that are set in the device controller configuration.
        /// </summary>
        /// <param name="deviceController">Device controller used for frame references querying.</param>
        /// <returns>All frame references available in the device controller.</returns>
        IList<IFrameReference> GetAllFrameReferences(IDeviceController deviceController);

        /// <summary>
        /// Creates an new base for an robot.
        /// </summary>
        /// <param name="robot">the robot the created base is used with.</param>
        /// <param name="geometricFrame">The <see cref="IGeometricFrame"/> to associate with the base.</param>
        /// <param name="index">The index of the base in the controller configuration.</param>
        /// <returns>The created base</returns>
        IFrameReference CreateBase(IKinematicMachine robot, IGeometricFrame geometricFrame, int index);

        /// <summary>
        /// Creates a new base for a robot that is not yet assigned to an index of the controller configuration.
        /// </summary>
        /// <param name="robot">the robot the created base is used with.</param>
        /// <param name="geometricFrame">The <see cref="IGeometricFrame"/> to associate with the base.</param>
        /// <returns>The created base</returns>
        IFrameReference CreateBase(IKinematicMachine robot, IGeometricFrame geometricFrame);

        /// <summary>
        /// Create a custom frame reference.
        /// </summary>
        /// <param name="robot">Reference to <see cref="IRobot"/>.</param>
        /// <param name="name">Name of frame reference.</param>
        /// <param name="index">Frame reference index. If index is less than 1, new index will be calculated.</param>
        /// <param name="frame">Frame reference frame.</param>
        /// <returns>Base instance.</returns>
        IFrameReference CreateBase([NotNull] IKinematicMachine robot, int index, [NotNull] string name,
            Frame frame);

        /// <summary>
        /// Creates a new tool (TCP) for an robot.
        /// </summary>
        /// <param name="robot">the robot the created tool is uesd with.</param>
        /// <param name="geometricTcp">The <see cref="IGeometricTcp"/> to associate with the base.</param>
        /// <param name="index">The index of the base in the controller configuration.</param>
        /// <returns>The tool</returns>
        ITcpReference CreateTool(IKinematicMachine robot, IGeometricTcp geometricTcp, int index);

        /// <summary>
        /// Creates a new tool (TCP) for a robot that is not yet assigned to an index of the controller configuration.
        /// </summary>
        /// <param name="robot">the robot the created tool is used with.</param>
        /// <param name="geometricTcp">The <see cref="IGeometricTcp"/> to associate with the tool.</param>
        /// <returns>The tool</returns>
        ITcpReference CreateTool(IKinematicMachine robot, IGeometricTcp geometricTcp);

        /// <summary>
        /// Create a custom tool reference.
        /// </summary>
        /// <param name="robot">Reference to <see cref="IRobot"/>.</param>
        /// <param name="name">Name for the new tool.</param>
        /// <param name="index">Tool reference index. If index is less than 1, new index will be calculated.</param>
        /// <param name="frame">Tool frame.</param>
        /// <param name="loadData">Load data.</param>
        /// <returns>Tool instance.</returns>
        ITcpReference CreateTool([NotNull] IKinematicMachine robot, int index, [NotNull] string name, Frame frame, LoadData loadData);

        /// <summary>
        /// Create a custom tool reference.
        /// </summary>
        /// <param name="robot">Reference to <see cref="IRobot"/>.</param>
        /// <param name="name">Name for the new tool.</param>
        /// <param name="index">Tool reference index. If index is less than 1, new index will be calculated.</param>
        /// <param name="frame">Tool frame.</param>
        /// <param name="loadData">Load data.</param>
        /// <param name="loadDataCheck">Parameter ldc in xml configuration file.</param>
        /// <returns>Tool instance.</returns>
        ITcpReference CreateTool([NotNull] IKinematicMachine robot, int index, [NotNull] string name, Frame frame, LoadData loadData, LdcReaction loadDataCheck);

        /// <summary>
        /// Create a custom tool reference.
        /// </summary>
        /// <param name="robot">Reference to <see cref="IRobot"/>.</param>
        /// <param name="name">Name for the new tool.</param>
        /// <param name="index">Tool reference index. If index is less than 1, new index will be calculated.</param>
        /// <param name="frame">Tool frame.</param>
        /// <param name="loadData">Load data.</param>
        /// <param name="loadDataCheck">if LoadDataCheck Option support enabled, Parameter ldc in xml configuration file, otherwise null.</param>
        /// <param name="loadMode">Load Option, if not isOptAugIsReady, default will be Dynamic, otherwise, Static or Dynamic.</param>
        /// <returns>Tool instance.</returns>
        ITcpReference CreateTool(IKinematicMachine robot, int index, string name, Frame frame, LoadData loadData, LdcReaction loadDataCheck, LoadDataMode loadMode);

        /// <summary>
        /// Deletes a certain frame or tcp.
        /// </summary>
        /// <param name="frameOrTcpReference">The TCP to delete</param>
        void Delete(IFrameTcpBaseReference frameOrTcpReference);

        /// <summary>
        /// Ensures the motion master relation for a certain frame or tcp.
        /// </summary>
        /// <param name="frameOrTcpReference">The frame or TCP reference.</param>
        void EnsureMotionMasterRelationForReference(IFrameTcpBaseReference frameOrTcpReference);

        /// <summary>
        /// Returns the number of tools currently available in a given device controller.
        /// </summary>
        /// <returns>The number of tools currently available in a given device controller.</returns>
        IEnumerable<int> GetToolsCountRange();

        /// <summary>
        /// Returns the number of bases currently available in a given device controller.
        /// </summary>
        /// <returns>The number of tools currently available in a given device controller.</returns>
        IEnumerable<int> GetBasesCountRange();

        /// <summary>
        /// Checks whether an physical object is real robot or is  a simulated physical object.
        /// </summary>
        /// <param name="physicalObject">The physical object to check.</param>
        /// <returns>True if the passed physical object is simulated robot, otherwise false.</returns>
        bool HasMultipleEndObjects(IPhysicalObject physicalObject);

        /// <summary>
        /// Returns the end object of a physical object.
        /// </summary>
        /// <param name="physicalObject">The physical object to query.</param>
        /// <returns>The end object of the physical object.</returns>
        IPhysicalObject GetEndObject(IPhysicalObject physicalObject);

        /// <summary>
        /// Returns the end objects of a physical object.
        /// </summary>
        /// <param name="physicalObject">The physical object to query.</param>
        /// <returns>The end objects of the physical object.</returns>
        IList<IPhysicalObject> GetEndObjects(IPhysicalObject physicalObject);

        /// <summary>
        /// Returns the machine holding a physical tool object.
        /// </summary>
        /// <param name="physicalToolObject">The physical tool object.</param>
        /// <returns>The machine holding the physical tool object.</returns>
        IKinematicMachine GetHoldingMachine(IPhysicalObject physicalToolObject);

        /// <summary>
        /// Returns the default name for a given base or tool, corresponding to Robot Language default names.
        /// </summary>
        /// <param name="reference">The TCP or BASE instance</param>
        /// <returns>The default name for the passed base or tool</returns>
        string GetDefaultBaseToolName(IFrameTcpBaseReference reference);

        /// <summary>
        /// Returns the physical owner of a frame reference or flange reference.
        /// </summary>
        /// <param name="reference">The frame reference or flange reference to query.</param>
        /// <returns>The physical owner of the frame reference or flange reference</returns>
        IPhysicalObject GetOwner(IFrameTcpBaseReference reference);

        /// <summary>
        /// Checks whether the tool is external.
        /// </summary>
        /// <param name="reference">Reference to tool.</param>
        bool IsExternalTool(ITcpReference reference);

        /// <summary>
        /// Checks whether the geometric tcp is external.
        /// </summary>
        /// <param name="controller">Active device controller.</param>
        /// <param name="tcp">Geometric tcp.</param>
        bool IsExternalTool(IDeviceController controller, IGeometricTcp tcp);

        /// <summary>
        /// Determines whether the geometric tcp is measurement pin (for Ptp Joint Change Utilities).
        /// </summary>
        /// <param name="tcp">Geometric tcp.</param>
        /// <returns>
        /// <c>True</c> if the given geometric tcp is measurement pin (for Ptp Joint Change Utilities); otherwise, <c>false</c>.
        /// </returns>
        bool IsMeasurementPin(IGeometricTcp tcp);

        /// <summary>
        /// Gets the interpolation mode (KSS/VKRC) for a specific frame or flange reference.
        /// </summary>
        /// <param name="frameOrTcpReference">The frame or flange reference.</param>
        /// <returns>The interpolation mode (KSS/VKRC) for the specific frame or flange reference.</returns>
        string GetInterpolationMode([NotNull] IFrameTcpBaseReference frameOrTcpReference);

        /// <summary>
        /// Determines whether the specified <see cref="IGeometricFrame"/> instance is a
        /// multi trafo kinematic (E, E1-E6).
        /// </summary>
        /// <param name="geometricFrame">The geometric frame.</param>
        /// <returns>True if the tcp belongs to a TCP of type E,
        /// E1-E6</returns>
        bool IsMultiTrafoKinematic(IGeometricFrame geometricFrame);

        /// <summary>
        /// Determines whether the specified <see cref="IGeometricTcp"/> instance is a 
        /// multitrafo kinematic (E, E1-E6).
        /// </summary>
        /// <param name="tcp">The tcp.</param>
        /// <returns>True if the tcp belongs to a TCP of type E,
        /// E1-E6</returns>
        bool IsMultiTrafoKinematic(IGeometricTcp tcp);

        /// <summary>
        /// Gets the robot description of a <see cref="IGeometricFrame"/> instance.
        /// </summary>
        /// <param name="geometricFrame">The geometric frame.</param>
        /// <returns>The robot name (or extern)</returns>
        string GetOwnerDescription(IGeometricFrame geometricFrame);

        /// <summary>
        /// Gets the robot description of a <see cref="IGeometricTcp"/> instance.
        /// </summary>
        /// <param name="tcp">The tcp.</param>
        /// <returns>The robot name (or extern)</returns>
        string GetOwnerDescription(IGeometricTcp tcp);

        /// <summary>
        /// Checks if a frame is allowed as a base in the given device controller.
        /// 
        /// This means:
        /// 1) It is NOT the external flange.
        /// 2) In case of a robot is is NOT the robot-flange of the robot which is using the device controller.
        /// </summary>
        /// <param name="frame">The frame to check</param>
        /// <param name="targetController">The device controller instance to check against</param>
        /// <returns>True if frame is allowed as base, otherwise false</returns>
        bool IsFrameAllowedAsBase(IGeometricFrame frame, IDeviceController targetController);

        /// <summary>
        /// Checks if a frame is allowed as a tool in the given device controller.
        /// 
        /// This means:
        /// 1) It is NOT the robot-flange of the corresponding robot for the active controller instance.
        /// 2) It is not yet present in the Tool List.
        /// 3) Is is NOT the external flange in case the TCP is an external TCP.
        /// </summary>
        /// <param name="frame">The frame to check</param>
        /// <param name="targetController">The device controller instance to check against</param>
        /// <returns>True if frame is allowed as base, otherwise false</returns>
        bool IsFrameAllowedAsTool(IGeometricFrame frame, IDeviceController targetController);

        /// <summary>
        /// Checks if a TCP is allowed as a base in the given device controller.
        /// 
        /// This means:
        /// 1) It is NOT the external tool.
        /// 2) In case of a robot it is NOT a tool/TCP which belongs to the robot arm,
        /// which is using the device controller as motion master.
        /// </summary>
        /// <param name="tcp">The tcp to check.</param>
        /// <param name="targetController">The device controller instance to check against</param>
        /// <returns>True if tcp is allowed as tool, otherwise false</returns>
        bool IsTcpAllowedAsBase(IGeometricTcp tcp, IDeviceController targetController);

        /// <summary>
        /// Checks if a TCP is allowed as a tool in the given device controller.
        /// 
        /// This means:
        /// 1) It is NOT the external tool, since the external tool is only allowed
        /// as base and not as tool both TCP&BASE semantics can be combined e.g. all tcps can
        /// also be used as a base.
        /// 2) It is NOT the internal* tool of any robot arm.
        /// 
        /// * The internal robot arm tool is a tool which belongs to a robot arm so it should never be
        /// deletable, thus it should not used within a base in tool list.
        /// </summary>
        /// <param name="tcp">The tcp to check.</param>
        /// <param name="targetController">The device controller instance to check against</param>
        /// <returns>True if frame is allowed as base, otherwise false</returns>
        bool IsTcpAllowedAsTool(IGeometricTcp tcp, IDeviceController targetController);

        /// <summary>
        /// Determines whether the given tcp reference is allowed as base in the given controller.
        /// </summary>
        /// <param name="tcpReference">The tcp reference.</param>
        /// <param name="targetController">The target controller.</param>
        /// <returns>True, if the given reference is allowed as base in the given controller; otherwise false.</returns>
        bool IsTcpReferenceAllowedAsBase(ITcpReference tcpReference, IDeviceController targetController);

        /// <summary>
        /// Determines whether the given tcp reference is allowed as tool in the given controller.
        /// </summary>
        /// <param name="tcpReference">The tcp reference.</param>
        /// <param name="targetController">The target controller.</param>
        /// <returns>True, if the given reference is allowed as tool in the given controller; otherwise false.</returns>
        bool IsTcpReferenceAllowedAsTool(ITcpReference tcpReference, IDeviceController targetController);

        /// <summary>
        /// Determines whether the given frame reference is allowed as base in the controller.
        /// </summary>
        /// <param name="frameReference">The frame reference.</param>
        /// <param name="targetController">The target controller.</param>
        /// <returns>True, if the given reference is allowed as base in the given controller; otherwise false.</returns>
        bool IsFrameReferenceAllowedAsBase(IFrameReference frameReference, IDeviceController targetController);

        /// <summary>
        /// Checks whether the given frame reference is allowed as tool in the controller.
        /// </summary>
        /// <param name="frameReference">The frame reference.</param>
        /// <param name="controller">The device controller.</param>
        /// <returns>True, if the given frame reference is allowed as tool; otherwise false.</returns>
        bool IsFrameReferenceAllowedAsTool(IFrameReference frameReference, IDeviceController controller);

        /// <summary>
        /// Determines whether the given physical reference is a valid base or not.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <returns>True, if the given reference is a valid base; otherwise false.</returns>
        bool IsBase(IFrameTcpBaseReference reference);

        /// <summary>
        /// Determines whether the given physical reference is a valid tool or not.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <returns>True, if the given reference is a valid tool; otherwise false.</returns>
        bool IsTool(IFrameTcpBaseReference reference);

        /// <summary>
        /// Determines whether the given reference is a valid workpiece.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <returns>True, if the given reference is a valid workpiece; otherwise false.</returns>
        bool IsWorkPiece(IFrameReference reference);

        /// <summary>
        /// Determines whether the given device controller contains the given frame.
        /// </summary>
        /// <param name="controller">The device controller.</param>
        /// <param name="frame">The frame.</param>
        /// <returns>True, if the given frame is a valid workpiece for the given controller; otherwise false.</returns>
        bool IsWorkPiece(IDeviceController controller, IGeometricFrame frame);

        /// <summary>
        /// Determines whether the physical machine is a refference are the given flange.
        /// </summary>
        /// <param name="frame">The frame.</param>
        bool IsFlangeBase(IGeometricFrame frame);

        /// <summary>
        /// Import the tools and bases parameters from the config file for the given device
        /// controller.
        /// </summary>
        /// <param name="controller">The device controller instance to import for.</param>
        /// <param name="force">if set to <c>true</c> the import will be made no matter what happened before.
        /// If set to <c>false</c> the import is made only when is new, or when the configuration files are changed since the last import.</param>
        void ImportToolsBasesFromConfigFile(IDeviceController controller, bool force);

        /// <summary>
        /// <para>
        /// Updates the properties of an existing frame (BASE) or TCP (TOOL).
        /// In case of complex kinematics (receiving motion master) this method also 
        /// tries to update the sample values for axis specific tcp parameters.
        /// </para>
        /// <para>
        /// Passing null in either parameter is not allowed.
        /// </para>
        /// </summary>
        /// <param name="frame">The FrameTcpBase instance (BASE or TOOL) to update.</param>
        /// <param name="data">A FrameChangedEventArgs instance containing the description of the 
        /// change.</param>
        /// <param name="parameters">The parameters to use for the update</param>
        void UpdateFrame(IFrameTcpBaseReference frame, FrameChangeDescription data, FrameChangeParameters parameters);

        /// <summary>
        /// Sets the count of tools and the count of bases in a given device controller.
        /// </summary>
        /// <param name="controller">The device controller instance to modify</param>
        /// <param name="toolsCount">The new tools count</param>
        /// <param name="basesCount">The new bases count</param>
        void SetToolsBasesCount(IDeviceController controller, int toolsCount, int basesCount);

        /// <summary>
        /// Sets the count of tools in a given device controller.
        /// </summary>
        /// <param name="controller">The device controller instance to modify</param>
        /// <param name="count">The new tools count</param>
        void SetToolsCount(IDeviceController controller, int count);

        /// <summary>
        /// Sets the count of bases in a given device controller.
        /// </summary>
        /// <param name="controller">The device controller instance to modify</param>
        /// <param name="count">The new bases count</param>
        void SetBasesCount(IDeviceController controller, int count);
    }
}
