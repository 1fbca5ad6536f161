/*
 * Builds Base, Tool and ExternalTcp property descriptors for a selection of position statements
 * and writes edits back to them. GetProperties returns editable descriptors, seeded from the first
 * statement's robot controller and values, when the list has entries. When the list is null or
 * empty it returns read-only placeholders instead. Each change handler assigns the new value to
 * every statement whose ValidOrDefault() is non-null, then runs the optional callback once per
 * edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using UX.LanviTix.ProcessLayer.Shared.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Shared.PropertyProvider
{
    public class ToolBasePropertyProvider : global::LanviTix.Properties.IPropertyProvider
    {
        /// <summary>
        /// Null when the single-argument constructor is used; edits are then applied without
        /// notification.
        /// </summary>
        private readonly Action _callAfterPropertyChange;
        /// <summary>
        /// The caller's list reference is stored, so the handlers act on whatever the list holds at
        /// edit time.
        /// </summary>
        private readonly IList<IPositionStatement> positionStatementList;

        public ToolBasePropertyProvider(IList<IPositionStatement> positionStatementList, Action callAfterPropertyChange)
        {
            this.positionStatementList = positionStatementList;
            _callAfterPropertyChange = callAfterPropertyChange;
        }

        public ToolBasePropertyProvider(IList<IPositionStatement> positionStatementList) : this(positionStatementList, null)
        {
        }

        public IEnumerable<global::LanviTix.Properties.IPropertyDescriptor> GetProperties()
        {
            // A null list and an empty list both lead to the read-only descriptors.
            if (positionStatementList != null && positionStatementList.Count != 0)
            {
                return GetPropertiesWhenPositionStatementNotNull();
            }

            return GetPropertiesWhenPositionStatementNull();
        }

        private void ExternalTcpChanged(object value)
        {
            // The (bool) cast needs a boxed boolean value. Null or invalid statements are skipped,
            // and only flags that differ are written.
            positionStatementList.ForEach(positionStatement =>
            {
                if (positionStatement?.ValidOrDefault() == null)
                {
                    return;
                }
                if (positionStatement.ExternalTcp != (bool) value)
                {
                    positionStatement.ExternalTcp = (bool) value;
                }
            });
            // Runs once after the loop, even when no statement changed.
            _callAfterPropertyChange?.Invoke();
        }

        private IEnumerable<global::LanviTix.Properties.IPropertyDescriptor> GetPropertiesWhenPositionStatementNotNull()
        {
            // Allowed bases and tools come only from the first statement's controller. If the
            // selection mixes controllers, the lists show only that first one's frames.
            var defaultValue = positionStatementList[0];
            var robotController = defaultValue?.GetRobotController();
            var allowedBaseValues = robotController != null ? new List<global::LanviTix.Properties.AllowedValue>(robotController.Bases.Select(b => new global::LanviTix.Properties.AllowedValue(b, b.Name))) : new List<global::LanviTix.Properties.AllowedValue>();
            // A null entry labelled "Null" goes at index 0 so a frame can be cleared. With no
            // controller, this is the only entry.
            allowedBaseValues.Insert(0, new global::LanviTix.Properties.AllowedValue(null, "Null"));

            var allowedToolValues = robotController != null ? new List<global::LanviTix.Properties.AllowedValue>(robotController.Tools.Select(b => new global::LanviTix.Properties.AllowedValue(b, b.Name))) : new List<global::LanviTix.Properties.AllowedValue>();
            allowedToolValues.Insert(0, new global::LanviTix.Properties.AllowedValue(null, "Null"));

            // One Base, Tool and ExternalTcp triple is yielded for the whole selection, showing the
            // first statement's values; the handlers write to every statement.
            foreach (var positionStatement in positionStatementList.Take(1))
            {
                yield return global::LanviTix.Properties.PropertySetup.For<IRobotFrame>("Base")
                    .SetAllowedValues(allowedBaseValues)
                    .WithValue(positionStatement?.Base)
                    .WithDisplayName(Resources.Base)
                    .OnPropertyValueChanged(OnBaseChanged);

                yield return global::LanviTix.Properties.PropertySetup.For<IRobotFrame>("Tool")
                    .SetAllowedValues(allowedToolValues)
                    .WithValue(positionStatement?.Tool)
                    .WithDisplayName(Resources.Tool)
                    .OnPropertyValueChanged(OnToolChanged);

                // The ExternalTcp key is the localized resource text, unlike the literal "Base"
                // and "Tool" keys. A null first statement shows false.
                yield return global::LanviTix.Properties.PropertySetup.For<bool>(Resources.ExternalTcp)
                    .WithValue(positionStatement?.ExternalTcp ?? false)
                    .WithDisplayName(Resources.ExternalTcp)
                    .OnPropertyValueChanged(ExternalTcpChanged);
            }
        }

        /// <summary>
        /// Keeps the same three descriptors and handlers, but with empty choices and null or false
        /// values, each marked read-only.
        /// </summary>
        private IEnumerable<global::LanviTix.Properties.IPropertyDescriptor> GetPropertiesWhenPositionStatementNull()
        {
            yield return global::LanviTix.Properties.PropertySetup.For<IRobotFrame>("Base")
                .SetAllowedValues(new List<global::LanviTix.Properties.AllowedValue>())
                .WithValue(null)
                .WithDisplayName(Resources.Base)
                .OnPropertyValueChanged(OnBaseChanged)
                .SetReadOnly();
            yield return global::LanviTix.Properties.PropertySetup.For<IRobotFrame>("Tool")
                .SetAllowedValues(new List<global::LanviTix.Properties.AllowedValue>())
                .WithValue(null)
                .WithDisplayName(Resources.Tool)
                .OnPropertyValueChanged(OnToolChanged)
                .SetReadOnly();
            yield return global::LanviTix.Properties.PropertySetup.For<bool>(Resources.ExternalTcp)
                .WithValue(false)
                .WithDisplayName(Resources.ExternalTcp)
                .OnPropertyValueChanged(ExternalTcpChanged)
                .SetReadOnly();
        }

        /// <summary>
        /// The as-cast turns the "Null" choice, or any value that is not a frame, into null, which
        /// clears Base. A frame that is already the same reference is not reassigned.
        /// </summary>
        private void OnBaseChanged(object obj)
        {
            positionStatementList?.ForEach(positionStatement =>
            {
                if (positionStatement?.ValidOrDefault() == null)
                {
                    return;
                }
                var valueBase = obj as IRobotFrame;
                if (positionStatement.Base != valueBase)
                {
                    positionStatement.Base = valueBase;
                }
            });
            _callAfterPropertyChange?.Invoke();
        }

        /// <summary>
        /// Applies the same skip, cast and compare rules as OnBaseChanged, but to Tool.
        /// </summary>
        private void OnToolChanged(object obj)
        {
            positionStatementList?.ForEach(positionStatement =>
            {
                if (positionStatement?.ValidOrDefault() == null)
                {
                    return;
                }
                var valueTool = obj as IRobotFrame;
                if (positionStatement.Tool != valueTool)
                {
                    positionStatement.Tool = valueTool;
                }
            });
            _callAfterPropertyChange?.Invoke();
        }
    }
}
