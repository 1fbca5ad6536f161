/*
 * Extends ISafetyAxis with change events for monitoring and reference-adjustment parameters,
 * attaching and detaching a drive, and a used drive number. Values move in and out as
 * string-to-string dictionaries, so they travel as text. SetValues returns a bool, and GetValues
 * returns the dictionary.
 */
using System;
using System.Collections.Generic;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ISafetyAxisInternal : ISafetyAxis
    {
        event EventHandler<EventArgs> AxisMonitoringParameterValueChanged;

        event EventHandler<EventArgs> AxisReferenceAdjustmentParameterValueChanged;

        ISafetyDrive Drive { get; }

        uint DriveNumberControllerWide { get; }

        void AttachDrive(ISafetyDrive newDrive);

        void DetachDrive();

        IDictionary<string, string> GetValues();

        void ResetIfUnused();

        void SetUsedDriveNumber(uint driveNumber);

        bool SetValues(IDictionary<string, string> values);
    }
}
