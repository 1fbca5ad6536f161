/*
 * Supplies three property rows for a path scope statement: the approach pattern, a read-only path
 * row that describes the detection mode, and the depart pattern. Each row has a settings button
 * that moves the editor selection to the matching child statement (approach, process path or
 * depart) found among the scope's statements. The approach and depart rows bind directly to the
 * scope's own pattern properties, which the constructor looks up once. The selection manager is
 * resolved from the IoC container on first use and cached.
 */
using Caliburn.Micro;
using global::LanviTix.Properties;
using global::LanviTix.Properties.Editors.MultiExtendable.Extensions;
using global::LanviTix.Utils.Utilities;
using global::TelveVo.Create3D;
using System.Collections.Generic;
using System.Linq;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.LandaliaStatementInterfaces;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.ProcessScopeStatement;
using UX.LanviTix.ProcessLayer.Common.Path.Extensions;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaProcessPathStatement;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.PropertyProvider.PathScopeStatementEditor
{
    public class PathSectionProvider : IPropertyProvider
    {
        /// <summary>
        /// Both fields are found once in the constructor and used for every later GetProperties
        /// call.
        /// </summary>
        private readonly IProperty _approachProperty;
        private readonly IProperty _departProperty;
        private ISelectionManager _selectionManager;

        public string PathDescription { get; set; } = Resources.PathSectionsPathTooltip;

        public string PathDisplayName { get; set; } = Resources.PathSectionsPathLabel;

        /// <summary>
        /// A null statement leaves both fields null. A statement that lacks either pattern property
        /// makes First throw InvalidOperationException, and one that is not an IPropertyContainer
        /// throws on the cast.
        /// </summary>
        public PathSectionProvider(IStatement selectedObject)
        {
            ActiveObject = selectedObject;

            _approachProperty = ((IPropertyContainer)ActiveObject)?.Properties.First(x =>
                x.Name == ProcessScopeStatement<IProcessApplicationStatement>.APPROACH_PATTERN);
            _departProperty = ((IPropertyContainer)ActiveObject)?.Properties.First(x =>
                x.Name == ProcessScopeStatement<IProcessApplicationStatement>.DEPART_PATTERN);
        }

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // The condition passed as the last lambda is true only while the approach pattern
            // value equals ApproachDepartPattern.NONE.
            yield return PropertySetup
                .For(_approachProperty)
                .WithDisplayName(Resources.PathSectionsApproachLabel)
                .WithCategory(Resources.PathSectionsViewTitle)
                .SetAllowedValues(GetAllowedApproachDepartValues())
                .ExtendWithCustomButton(new ActionItemExtended(
                    Resources.PathSectionsApproachTooltip,
                    Resources.PathSectionsApproachTooltip,
                    GetPath(),
                    EditApproach,
                    () => (string)_approachProperty.Value == ApproachDepartPattern.NONE,
                    isEnabled: true,
                    isVisible: true));

            // This row shows text built by SelectedDetectionMode and cannot be edited. Its button
            // selects the process path child statement.
            yield return PropertySetup
                .For(nameof(SelectedDetectionMode), SelectedDetectionMode).SetReadOnly()
                .WithDisplayName(PathDisplayName)
                .WithCategory(Resources.PathSectionsViewTitle)
                .ExtendWithCustomButton(new ActionItem(
                    Resources.PathSectionsViewTitle,
                    Resources.PathSectionsViewTitle,
                    GetPath(),
                    EditPath));

            // Mirrors the approach row, using the depart property and the DepartStatement child.
            yield return PropertySetup
                .For(_departProperty)
                .WithDisplayName(Resources.PathSectionsDepartLabel)
                .WithCategory(Resources.PathSectionsViewTitle)
                .SetAllowedValues(GetAllowedApproachDepartValues())
                .ExtendWithCustomButton(new ActionItemExtended(
                    Resources.PathSectionsDepartTooltip,
                    Resources.PathSectionsDepartTooltip,
                    GetPath(),
                    EditDepart,
                    () => (string)_departProperty.Value == ApproachDepartPattern.NONE,
                    isEnabled: true,
                    isVisible: true));
        }

        public IStatement ActiveObject { get; set; }

        /// <summary>
        /// Builds text from the flags of the detection mode on the scope's process application
        /// statement, joined with " + " in the order Lin, Circ, Spline. For example, Lin | Spline
        /// gives "Lin + Spline". With none of the three flags set the result is an empty string.
        /// When the property cannot be found, the text is "Lin + Circ".
        /// </summary>
        public string SelectedDetectionMode
        {
            get
            {
                var detectionModeProperty = (ActiveObject as IProcessScopeStatement)
                    ?.ProcessApplicationStatement?.GetProperty(SnapperPropertyNames.DETECTION_MODE);
                if (detectionModeProperty == null)
                    return "Lin + Circ";
                var detectionMode = (DetectionMode)detectionModeProperty.Value;
                var circleCheck = DetectionMode.Circ;
                var linCheck = DetectionMode.Lin;
                var splineCheck = DetectionMode.Spline;
                var result = "";

                if ((detectionMode & linCheck) == linCheck)
                    result = "Lin";
                if ((detectionMode & circleCheck) == circleCheck)
                {
                    if (result.Length > 0)
                        result += " + Circ";
                    else
                        result = "Circ";
                }

                if ((detectionMode & splineCheck) == splineCheck)
                {
                    if (result.Length > 0)
                        result += " + Spline";
                    else
                        result = "Spline";
                }

                return result;
            }
        }

        /// <summary>
        /// Returns the first ApproachStatement child, or null when there is none or ActiveObject is
        /// null. A statement that is not a CustomScopeStatementBase throws on the cast.
        /// </summary>
        protected ApproachStatement ApproachStatement
            => ((CustomScopeStatementBase)ActiveObject)?.Statements
                .FirstOrDefault(x => x is ApproachStatement) as ApproachStatement;

        protected DepartStatement DepartStatement
            => ((CustomScopeStatementBase)ActiveObject)?.Statements
                .FirstOrDefault(x => x is DepartStatement) as DepartStatement;

        protected LandaliaProcessPathStatement LandaliaProcessPathStatement
            => ((CustomScopeStatementBase)ActiveObject)?.Statements
                .FirstOrDefault(x => x is LandaliaProcessPathStatement) as LandaliaProcessPathStatement;

        /// <summary>
        /// The container is queried only until a non-null manager is cached.
        /// </summary>
        protected ISelectionManager SelectionManager =>
            _selectionManager ?? (_selectionManager = IoC.Get<ISelectionManager>());

        public void EditApproach()
        {
            var approachStatement = ApproachStatement;
            // A missing or invalid child statement leaves the current selection unchanged; the
            // same holds for EditDepart and EditPath.
            if (approachStatement.IsNotNullAndIsValid())
                SelectionManager?.SetSelection(approachStatement);
        }

        public void EditDepart()
        {
            var departStatement = DepartStatement;
            if (departStatement.IsNotNullAndIsValid())
                SelectionManager?.SetSelection(departStatement);
        }

        public void EditPath()
        {
            var LandaliaPathStatement = this.LandaliaProcessPathStatement;
            if (LandaliaPathStatement.IsNotNullAndIsValid())
                SelectionManager?.SetSelection(LandaliaPathStatement);
        }

        /// <summary>
        /// The icon path is resolved relative to the runtime type, so subclasses can override this
        /// method to supply a different icon.
        /// </summary>
        protected virtual string GetPath()
        {
            return PathHelper.GetIconPathAbsolute(GetType(), "General/settings.svg");
        }

        /// <summary>
        /// Each pattern name serves as both the stored value and the displayed text, in the order
        /// of PatternNameList.
        /// </summary>
        private IEnumerable<AllowedValue> GetAllowedApproachDepartValues()
        {
            var result = new List<AllowedValue>();
            var patternNameList = ApproachDepartPattern.PatternNameList;
            for (var patIdx = 0; patIdx < patternNameList.Count; patIdx++)
                result.Add(new AllowedValue(patternNameList[patIdx], patternNameList[patIdx]));

            return result;
        }
    }
}
