using BelneVel.Atoms.Device;
using BelneVel.PartialProjectHandler.IoOffset.Enums;
using System;
using System.Collections.Generic;

namespace BelneVel.PartialProjectHandler.IoOffset.KrcGroup
{
    /// <summary>
    /// Interface for KRC groups representing I/O data connections between KRC and FDT within a controller.
    /// Provides properties and methods for managing index-related information for the KRC group.
    /// </summary>
    public interface IKrcGroup
    {
        /// <summary>
        /// Gets the unique identifier for the KRC group.
        /// The ID is used to uniquely identify the KRC group and correlates a KRC group with its corresponding FDT signals
        /// (e.g., when replacing signal positions to match modified KRC indices). This ID is referenced in the signals' XML attributes
        /// in the .KEMC project file, indicating that these signals should be treated as a group.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Gets the system name of the FDT fieldbus device associated with the KRC group
        /// (e.g., PROFINET FdtMaster subordinate / child device, ModbusTCP, etc.)
        /// </summary>
        string FdtDeviceName { get; }

        /// <summary>
        /// Gets the starting index of the KRC group.
        /// </summary>
        /// <remarks>
        /// This index indicates the starting point for the group, which is used for offsetting, determining ranges etc.
        /// </remarks>
        int KrcStartIndex { get; }

        /// <summary>
        /// Gets the ending index of the KRC group.
        /// </summary>
        /// <remarks>
        /// This index indicates the ending point for the group, which is used for determining range, offset calculations in search processes for conflicts etc.
        /// </remarks>
        int KrcEndIndex { get; }

        /// <summary>
        /// Gets or sets the adjusted '[new] starting index' of the KRC group.
        /// </summary>
        /// <remarks>
        /// This property is specifically used during the '[the file] export process only'
        /// to manage offsetting calculations related to KRC groups in cases where one."Visual.Config" project is based on another one.
        /// It does not affect the original XML definition (the catalog or Export project file) or any other processes; it is only applied when generating an export file.
        /// </remarks>
        int KrcStartIndexNew { get; set; }

        /// <summary>
        /// Gets the adjusted '[new] ending index' of the KRC group.
        ///'Adjusted KRC input/output data' are changed (during the importing) based on the curren project.
        /// The new end index is calculated as <see cref="KrcStartIndexNew"/> + (<see cref="KrcEndIndex"/> - <see cref="KrcStartIndex"/>).
        /// </summary>
        /// <remarks>
        /// This property is specifically used during the '[the file] export process only'
        /// to manage offsetting calculations related to KRC groups in cases where one project is based on another one.
        /// It does not affect the original XML definition (the catalog or Export project file) or any other processes; it is only applied when generating export file.
        /// </remarks>
        int KrcEndIndexNew { get; }

        /// <summary>
        /// Gets the name of the predefined resource list associated with the KRC adapter (KRC group)
        /// </summary>
        PredefinedResourceList ResourceListName { get; }

        /// <summary>
        /// Gets the signals (path not route) associated with the KRC group.
        /// </summary>
        /// <remarks>
        /// This collection provides the signals in the adapter's hierarchical signal view.
        /// It includes signals directly related to the KRC group, facilitating operations such as detecting idnex conflicts.
        /// </remarks>
        IEnumerable<IEditableIndex> Signals { get; }

        /// <summary>
        /// Gets the name of the associated FDT fieldbus device, which is useful for UI presentation.
        /// Based on the value from the FDT device's and KRC's I/O UserInterface attribute.
        /// <para>May be blank if the base implementation name (like "<see cref="Base.ProfinetSlaveDevice"/>",
        /// or "<see cref="Sunrise.SunriseDevice"/>") hasn't been customized by the vendor.
        /// In such instances, consider using <see cref="FdtDeviceName"/> instead.</para>
        /// </summary>
        string DeviceNameForUi { get; }

        /// <summary>
        /// Gets or sets the error level indicating the severity of index management errors.
        /// </summary>
        ErrorLevel ErrorLevel { get; set; }

        /// <summary>
        /// Compares the current instance of the IKrcGroup interface with an input one. (useful for filtering conflicted groups in a conflict item and
        /// for searching for a specific group)
        /// </summary>
        /// <param name="krcGroup">the inputted paramter.</param>
        /// <returns>
        ///   <list type="bullet">
        ///   <item><value>The current: 1; The passed: -1; Same: 0 </value></item>
        /// <item><value>-1: if this instance's KRC range (from <see cref="KrcStartIndex"/> to <see cref="KrcEndIndex"/>) is smaller than the parameter's KRC range.</value></item>
        ///<item><value>0: if this instance's KRC range is identical to the parameter's KRC range.</value></item>
        ///<item><value>1: if this instance's KRC range (from <see cref="KrcStartIndex"/> to <see cref="KrcEndIndex"/>) exceeds the parameter's KRC range.</value></item>
        ///</list>
        /// </returns>
        int CompareTo(IKrcGroup krcGroup);

        /// <summary>
        /// Determines whether the specified <see cref="IKrcGroup"/> is in the KRC input / output defined area
        /// (e.g., AI: 0 to 1,535, AO: 0 to 1,023...).
        /// </summary>
        /// <param name="maxCountConnections">The maximum count connections value defiend by Syritia
        /// (e.g., AI: 1,536 (=0~1,535), AO: 1,024 (0~1,023)...)</param>
        /// <returns>
        /// True if the specified <paramref name="maxCountConnections"/> is in the KRC input / output defined area; otherwise, False
        /// </returns>
        /// <remarks>Each KRC I/O signal type is identified by its own largest KRC index (e.g., AI: 0 to 1535, AO: 0 to 1023, DI: 0 to 1535, and DO: 0 to 1023).</remarks>
        bool IsKrcGroupsInIoArea(int maxCountConnections);

        /// <summary>
        /// Sets up the predefined resource list on the FDT adapter corresponding to a KRC group after offset adjustments have been made.
        /// </summary>
        void ReplaceKrcIndex();
    }
}
