/*
 * Links safety drives to safety axes by number. A dictionary from drive number to drive is built
 * first. Each axis then looks up its SafeGridAxisNumber in it and either attaches the drive found
 * or detaches its drive. Drives whose number is zero get the lowest number no other drive uses, so
 * they can still match an axis.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.AxisMonitoringModel
{
    public class SafetyDrivesToAxesMapper : ISafetyDrivesToAxesMapper
    {

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Proper way to extract the caught exception and report it.")]
        public void RemapDrivesToSafetyAxes(IList<ISafetyDrive> allDrives, IList<ISafetyAxisInternal> axes)
        {
            Dictionary<uint, ISafetyDrive> drivesToNumberMapping = GetDrivesToNumberMapping(allDrives);
            foreach (ISafetyAxisInternal axis in axes)
            {
                ISafetyDrive drive;
                if (drivesToNumberMapping.TryGetValue(axis.SafeGridAxisNumber, out drive))
                {
                    axis.AttachDrive(drive);
                }
                else
                {
                    // Axes with no matching drive are detached, so each call resets the link on
                    // every axis in the list.
                    axis.DetachDrive();
                }
            }
        }

        private static Dictionary<uint, ISafetyDrive> GetDrivesToNumberMapping(IList<ISafetyDrive> allDrives)
        {
            // All nonzero numbers are collected first, so numbers handed to zero-numbered drives
            // below never clash with an explicit one, whatever the list order.
            HashSet<uint> usedDriveNumbers = new HashSet<uint>();
            foreach (ISafetyDrive drive in allDrives)
            {
                if (drive.UsedDriveNumber > 0)
                {
                    usedDriveNumbers.Add(drive.UsedDriveNumber);
                }
            }

            Dictionary<uint, ISafetyDrive> result = new Dictionary<uint, ISafetyDrive>(allDrives.Count);
            foreach (ISafetyDrive drive in allDrives)
            {
                uint driveNumber = drive.UsedDriveNumber;
                if (driveNumber == 0)
                {
                    // Example: drive numbers 2, 0, 0 give the used set {2}, so the first zero gets
                    // 1 and the second gets 3. The assigned number exists only in this mapping;
                    // the drive object is not changed here.
                    driveNumber = GetFreeDriveNumber(usedDriveNumbers);
                }

                try
                {
                    result.Add(driveNumber, drive);
                }
                catch (System.ArgumentException)
                {
                    throw new System.InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, @"At least two safety drives have the same UsedDriveNumber = {0}.", driveNumber));
                }
            }

            return result;
        }

        private static uint GetFreeDriveNumber(HashSet<uint> usedDriveNumbers)
        {
            uint driveNumber = 1;
            while (usedDriveNumbers.Contains(driveNumber))
            {
                driveNumber++;
            }

            // Marking the number as used keeps the next zero-numbered drive from receiving the
            // same one.
            usedDriveNumbers.Add(driveNumber);
            return driveNumber;
        }
    }
}
