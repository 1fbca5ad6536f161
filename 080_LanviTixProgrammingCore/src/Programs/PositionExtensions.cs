/*
 * Provides extension helpers for position frames and programs, most of which read or write named
 * properties stored on an IPositionFrame. Each flag or setting is paired with a getter and a
 * setter, and several setters remove the property instead of storing a value, so a cleared
 * property reads back as the getter's default. The lookup helpers search the program's own
 * positions first and then, if asked, the positions of other public programs.
 * GetNextPositionNumber and ContainsPositionName work over any sequence of frames, for example
 * when choosing a new position name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs
{
    public static class PositionExtensions
    {
        /// <summary>
        /// Returns one more than the largest integer that follows the pattern in any frame name;
        /// for pattern "P" and names "P1", "p7" and "PX" it returns 8, and for an empty sequence it
        /// returns 1.
        /// </summary>
        public static int GetNextPositionNumber(this IEnumerable<IPositionFrame> existing, string pattern)
        {
            if (string.IsNullOrWhiteSpace(pattern))
            {
                throw new ArgumentException(
                    "Value cannot be null or whitespace.",
                    "pattern");
            }

            // Starting at 0 means a negative suffix such as "P-3" never lowers the result below 1.
            var maxIndex = 0;
            foreach (var positionFrame in existing)
            {
                var name = positionFrame.Name;

                // The prefix check ignores case, and the length check keeps a name equal to the
                // bare pattern from being parsed as an empty suffix.
                if (name.StartsWith(pattern, StringComparison.InvariantCultureIgnoreCase)
                    && name.Length > pattern.Length
                    && int.TryParse(name.Substring(pattern.Length), out var index))
                {
                    maxIndex = Math.Max(maxIndex, index);
                }
            }

            return maxIndex + 1;
        }

        public static bool ContainsPositionName(this IEnumerable<IPositionFrame> existing, string name)
        {
            // Compares using the invariant culture and ignores case, so "p1" counts as a match for
            // "P1".
            return existing.Any(
                p => p.Name.Equals(
                    name,
                    StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Returns the first frame named name from this program, then from other public programs
        /// not listed in excludes, and creates a new position in this program only when neither
        /// search finds one.
        /// </summary>
        public static IPositionFrame GetOrCreatePosition(this IProgram program, string name, bool searchPublicPositions, params IProgram[] excludes)
        {
            if (program == null)
            {
                throw new ArgumentNullException("program");
            }

            // The name comparison here is ordinal and ignores case, unlike ContainsPositionName.
            var position = program.Positions.FirstOrDefault(
                p => name.Equals(p.Name, StringComparison.OrdinalIgnoreCase));

            if (position != null)
            {
                return position;
            }

            if (searchPublicPositions)
            {
                // Programs are searched in the order GetOtherPrograms yields them, and the first
                // match wins.
                foreach (var publicProgram in program.GetOtherPrograms().Where(
                    p => p.IsPublic && !excludes.Contains(p)))
                {
                    position = publicProgram.Positions.FirstOrDefault(
                        p => name.Equals(p.Name, StringComparison.OrdinalIgnoreCase));

                    if (position != null)
                    {
                        return position;
                    }
                }
            }

            // The new position is added to the calling program, never to one of the public
            // programs.
            return program.CreatePosition(name);
        }

        /// <summary>
        /// Matches the prefix joined to the name, so a frame with prefix "X" and name "P1" is found
        /// by "XP1"; returns null rather than creating a frame when nothing matches.
        /// </summary>
        public static IPositionFrame GetPositionByKrlName(this IProgram program, string krlName, bool searchPublicPositions)
        {
            if (program == null)
            {
                throw new ArgumentNullException("program");
            }

            var position = program.Positions.FirstOrDefault(
                p => krlName.Equals(p.GetPrefix() + p.Name, StringComparison.OrdinalIgnoreCase));

            if (position != null)
            {
                return position;
            }

            if (searchPublicPositions)
            {
                // This search does not take an exclusion list, unlike GetOrCreatePosition.
                foreach (var publicProgram in program.GetOtherPrograms().Where(p => p.IsPublic))
                {
                    position = publicProgram.Positions.FirstOrDefault(
                        p => krlName.Equals(p.GetPrefix() + p.Name, StringComparison.OrdinalIgnoreCase));

                    if (position != null)
                    {
                        return position;
                    }
                }
            }

            return null;
        }

        public static bool IsPublicPosition(this IPositionFrame positionFrame)
        {
            return positionFrame.GetPropertyValue("IsPublic", false);
        }

        public static void SetIsPublicPosition(this IPositionFrame positionFrame, bool isPublic)
        {
            positionFrame.SetPropertyValue("IsPublic", isPublic, false);
        }

        public static bool IsJointsPosition(this IPositionFrame positionFrame)
        {
            return positionFrame.GetPropertyValue("IsJointsPosition", false);
        }

        public static PositionParts GetPositionParts(this IPositionFrame positionFrame)
        {
            // When the property is absent, the stored integer default is cast to PositionParts.
            return (PositionParts)positionFrame.GetPropertyValue("PositionParts", 16383);
        }

        public static void SetPositionParts(this IPositionFrame positionFrame, PositionParts parts)
        {
            // All is not stored; the property is removed, so a read falls back to the default in
            // GetPositionParts.
            if (parts == PositionParts.All)
            {
                positionFrame.RemoveProperty("PositionParts");
            }
            else
            {
                positionFrame.SetPropertyValue("PositionParts", (int)parts);
            }
        }

        public static void SetIsJointsPosition(this IPositionFrame positionFrame, bool value)
        {
            positionFrame.SetPropertyValue("IsJointsPosition", value, false);
        }

        public static bool TryGetFrameDataInfo(this IPositionFrame positionFrame, out FrameData frameData)
        {
            // This is the result when the property is absent; if parsing fails, frameData holds
            // whatever FrameData.TryParse set.
            frameData = FrameData.World;

            var property = positionFrame.GetProperty("FrameDataInfo");
            if (property != null)
            {
                // The stored value is cast to string, matching the form written by
                // SetFrameDataInfo through ToString.
                if (FrameData.TryParse((string)property.Value, out frameData))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// With useStatement set, frame data taken from a frame-data statement on the frame wins
        /// over the stored property, which is only consulted when no such statement is present.
        /// </summary>
        public static bool TryGetFrameDataInfo(this IPositionFrame positionFrame, bool useStatement, out FrameData frameData)
        {
            frameData = FrameData.World;

            if (useStatement)
            {
                if (positionFrame.Statement is ILanviTixFrameDataStatement statement)
                {
                    frameData = new FrameData(statement);
                    return true;
                }
            }

            var property = positionFrame.GetProperty("FrameDataInfo");
            if (property != null)
            {
                if (FrameData.TryParse((string)property.Value, out frameData))
                {
                    return true;
                }
            }

            return false;
        }

        public static void SetFrameDataInfo(this IPositionFrame positionFrame, FrameData value)
        {
            positionFrame.SetPropertyValue("FrameDataInfo", value.ToString(), false);
        }

        public static void RemoveFrameDataInfo(this IPositionFrame positionFrame)
        {
            positionFrame.RemoveProperty("FrameDataInfo");
            // Clearing the persisted flag here keeps the flag from claiming frame data that is no
            // longer stored.
            positionFrame.SetFrameDataPersisted(false);
        }

        public static bool IsFrameDataPersisted(this IPositionFrame positionFrame)
        {
            return positionFrame.GetPropertyValue("IsFrameDataPersisted", false);
        }

        public static void SetFrameDataPersisted(this IPositionFrame positionFrame, bool value)
        {
            // Only true is stored; false removes the property, and IsFrameDataPersisted then reads
            // its default of false.
            if (value)
            {
                positionFrame.SetPropertyValue("IsFrameDataPersisted", true);
            }
            else
            {
                positionFrame.RemoveProperty("IsFrameDataPersisted");
            }
        }

        /// <summary>
        /// Returns the value of the NamePrefix property
        /// </summary>
        public static string GetPrefix(this IPositionFrame positionFrame)
        {
            return positionFrame.GetPropertyValue("NamePrefix", string.Empty);
        }

        /// <summary>
        /// Sets the value of the NamePrefix property
        /// </summary>
        public static IPositionFrame SetPrefix(this IPositionFrame positionFrame, string prefix)
        {
            // A null or empty prefix removes the property, so GetPrefix returns an empty string
            // afterwards; the frame is returned for call chaining.
            if (string.IsNullOrEmpty(prefix))
            {
                positionFrame.RemoveProperty("NamePrefix");
            }
            else
            {
                positionFrame.SetPropertyValue("NamePrefix", prefix, false);
            }

            return positionFrame;
        }

        public static bool IsHelpPoint(this IPositionFrame positionFrame)
        {
            if (positionFrame == null)
            {
                throw new ArgumentNullException("positionFrame");
            }

            return positionFrame.GetPropertyValue("IsHelpPoint", false);
        }

        public static bool IsHelpOrCustomPoint(this IPositionFrame positionFrame)
        {
            // Both checks throw ArgumentNullException on a null frame.
            return positionFrame.IsHelpPoint() || positionFrame.IsCustomPoint();
        }

        public static bool IsCustomPoint(this IPositionFrame positionFrame)
        {
            if (positionFrame == null)
            {
                throw new ArgumentNullException("positionFrame");
            }

            // Only the presence of the property counts; its stored value is never read.
            return positionFrame.GetProperty("IsCustomPoint") != null;
        }

        public static void SetIsHelpPoint(this IPositionFrame positionFrame, bool value)
        {
            if (positionFrame == null)
            {
                throw new ArgumentNullException("positionFrame");
            }

            positionFrame.SetPropertyValue("IsHelpPoint", value, false);
        }

        /// <summary>
        /// Returns false instead of throwing when the frame or its program is null or not valid.
        /// </summary>
        public static bool IsGlobalPointsDatPoint(this IPositionFrame positionFrame)
        {
            if (positionFrame == null || !positionFrame.IsValid)
            {
                return false;
            }

            var program = positionFrame.Program;
            if (program == null || !program.IsValid)
            {
                return false;
            }

            return program.IsGlobalPointsDat();
        }
    }
}
