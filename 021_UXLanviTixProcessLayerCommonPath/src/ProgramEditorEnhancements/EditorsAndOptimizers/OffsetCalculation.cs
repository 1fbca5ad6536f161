/*
 * Moves every point of a snapper path by side and normal offsets and gives it an orientation
 * rebuilt from the path's approach, secondary and alignment axis properties. Filter reads those
 * properties once, then runs CreateFinalPath on each filtered segment in list order, and on the
 * focused segment when it is not in that list. CreateFinalPath offsets the points, builds new
 * frames, adds tool rotation, can force one shared orientation, and writes the results back.
 * lastPosition and wantedOri carry over from segment to segment, so order matters; both are reset
 * at the start of Filter and before the focused segment. Missing offsets are counted and reported
 * once at the end.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers {
    /// <summary>
    /// Filter is the only public entry point. The fields below are filled by Filter and then read
    /// and updated by the private helpers during that call.
    /// </summary>
    public class OffsetCalculation : IPathFilter, IPathSnapperStage {

        #region Fields

        private readonly IMessageService _console;
        /// <summary>
        /// Both hold AxisCode values as ints. _alignToAxis picks which column of the rotated point
        /// frame supplies the approach direction; _approachAxis picks the column it goes to in the
        /// result and its sign.
        /// </summary>
        private int _alignToAxis;
        private int _approachAxis;
        private double _normalOffset;
        /// <summary>
        /// Built in Filter: a rotation about X by the angle offset and one about Y by the push-pull
        /// angle. Each stays identity when its angle property is missing.
        /// </summary>
        private Matrix _pathRotationOffset1;
        private Matrix _pathRotationPushPullAngle1;
        /// <summary>
        /// _sideOffset, _normalOffset and _toolRotationAngle are NaN when their property is absent,
        /// and later code tests for this with double.IsNaN.
        /// </summary>
        private double _sideOffset;
        private double _toolRotationAngle;
        /// <summary>
        /// Original, unoffset frame of the last point handled. It is carried across segments so a
        /// segment's start can be matched against the previous segment's end.
        /// </summary>
        private Matrix? lastPosition;
        /// <summary>
        /// Point index and segment index of the first point that had missing offsets.
        /// messageHasBeenSend is a count of affected points, not a flag.
        /// </summary>
        private int messageFirstIndex;
        private int messageFirstSegement;
        private int messageHasBeenSend;
        /// <summary>
        /// Orientation copied onto points when constant orientation is requested. It is taken from
        /// the first such point and kept for the rest of the Filter call.
        /// </summary>
        private Matrix? wantedOri;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OffsetCalculation"/> class.
        /// </summary>
        public OffsetCalculation() {
            // Resolved once from the Caliburn.Micro IoC container, so the container has to be set
            // up before this class is constructed.
            _console = IoC.Get<IMessageService>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The filter.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="snapperFocus">
        /// The snapper focus.
        /// </param>
        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus) {
            SnapperPath = path;
            // NaN marks a missing property; while either offset is NaN, GetPathPosition leaves
            // points where they are.
            _sideOffset = SnapperPath.GetPropertyValueOrDefaultValue(SnapperPropertyNames.SIDEOFFSET, double.NaN);
            _normalOffset = SnapperPath.GetPropertyValueOrDefaultValue(SnapperPropertyNames.NORMALOFFSET, double.NaN);
            var pathRotationAngle = SnapperPath.GetPropertyValueOrDefaultValue(SnapperPropertyNames.ANGLEOFFSET, double.NaN);
            _approachAxis = SnapperPath.GetPropertyValueOrDefault<int>(SnapperPropertyNames.APROACHAXIS);
            _alignToAxis = SnapperPath.GetPropertyValueOrDefault<int>(SnapperPropertyNames.ALIGNTOAXIS);

            var pushPullAngle = SnapperPath.GetPropertyValueOrDefaultValue(SnapperPropertyNames.PUSHPULLANGLE, double.NaN);
            _toolRotationAngle = SnapperPath.GetPropertyValueOrDefaultValue(SnapperPropertyNames.TOOLROTATIONANGLE, double.NaN);

            // Reset so the summary warning covers only this call.
            messageHasBeenSend = 0;

            // Starting from identity means a missing angle adds no rotation in GetRotatedAxis.
            _pathRotationOffset1 = Matrix.Identity;
            if (!double.IsNaN(pathRotationAngle)) {
                _pathRotationOffset1.RotateAroundX(pathRotationAngle);
            }
            else {
                var message = Resources.AngleOffsetNotFound;
                _console.AppendMessage(message, MessageLevel.Warning);
            }

            _pathRotationPushPullAngle1 = Matrix.Identity;
            if (!double.IsNaN(pushPullAngle)) {
                _pathRotationPushPullAngle1.RotateAroundY(pushPullAngle);
            }
            else {
                var message = Resources.PushPullAngleNotFound;
                _console.AppendMessage(message, MessageLevel.Warning);
            }


            // Clears the chained state so nothing left from an earlier Filter call affects the
            // first segment.
            wantedOri = null;
            lastPosition = null;
            // Segments are handled strictly in list order, because each CreateFinalPath leaves
            // lastPosition and wantedOri for the next one.
            SnapperPath.FilteredSegments.ForEach(s => {
                CreateFinalPath(s);
            });

            // A focused segment outside the filtered list is processed alone with fresh chained
            // state, so it is not joined onto the last filtered segment.
            if (snapperFocus?.FilteredFocusedSegment != null && !SnapperPath.FilteredSegments.Contains(snapperFocus.FilteredFocusedSegment)) {
                wantedOri = null;
                lastPosition = null;
                CreateFinalPath(snapperFocus.FilteredFocusedSegment);
            }

            // At most one aggregated offset warning per call, however many points were affected.
            SendMessage();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the snapper path.
        /// </summary>
        private ISnapperPath SnapperPath { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// The get final matrix.
        /// </summary>
        /// <param name="positiveApproachAxisAt">
        /// The positive approach axis at.
        /// </param>
        /// <param name="positiveApproachAxis">
        /// The positive approach axis.
        /// </param>
        /// <param name="positiveSecondaryAxisAt">
        /// The positive secondary axis at.
        /// </param>
        /// <param name="positiveSecondaryAxis">
        /// The positive secondary axis.
        /// </param>
        /// <returns>
        /// The <see cref="Matrix"/>.
        /// </returns>
        private static Matrix GetFinalMatrix(string positiveApproachAxisAt, Vector3 positiveApproachAxis, string positiveSecondaryAxisAt, Vector3 positiveSecondaryAxis) {
            // Starts from zero; the caller sets P afterwards. N, O and A are the X, Y and Z
            // columns, and the third column is a cross product ordered so that X × Y = Z. For
            // example, approach at Y with secondary at X gives A = secondary × approach = N × O.
            var returnMatrix = Matrix.Zero;

            if (positiveApproachAxisAt == "X") {
                returnMatrix.SetN(positiveApproachAxis);
                if (positiveSecondaryAxisAt == "Y") {
                    returnMatrix.SetO(positiveSecondaryAxis);
                    returnMatrix.SetA(Vector3.Cross(positiveApproachAxis, positiveSecondaryAxis));
                }
                else {
                    returnMatrix.SetO(Vector3.Cross(positiveSecondaryAxis, positiveApproachAxis));
                    returnMatrix.SetA(positiveSecondaryAxis);
                }
            }
            else if (positiveApproachAxisAt == "Y") {
                returnMatrix.SetO(positiveApproachAxis);
                if (positiveSecondaryAxisAt == "X") {
                    returnMatrix.SetN(positiveSecondaryAxis);
                    returnMatrix.SetA(Vector3.Cross(positiveSecondaryAxis, positiveApproachAxis));
                }
                else {
                    returnMatrix.SetN(Vector3.Cross(positiveApproachAxis, positiveSecondaryAxis));
                    returnMatrix.SetA(positiveSecondaryAxis);
                }
            }
            else {
                returnMatrix.SetA(positiveApproachAxis);
                if (positiveSecondaryAxisAt == "X") {
                    returnMatrix.SetN(positiveSecondaryAxis);
                    returnMatrix.SetO(Vector3.Cross(positiveApproachAxis, positiveSecondaryAxis));
                }
                else {
                    returnMatrix.SetN(Vector3.Cross(positiveSecondaryAxis, positiveApproachAxis));
                    returnMatrix.SetO(positiveSecondaryAxis);
                }
            }
            return returnMatrix;
        }

        /// <summary>
        /// The add tool rotation.
        /// </summary>
        /// <param name="selectedPathPoints">
        /// The selected path points.
        /// </param>
        /// <param name="positiveApproachAxisAt">
        /// The positive approach axis at.
        /// </param>
        private void AddToolRotation(IList<ISnapperPosition> selectedPathPoints, string positiveApproachAxisAt) {
            // A missing tool angle leaves positions unchanged and warns once per segment, unlike
            // the offset warning, which is collected.
            if (double.IsNaN(_toolRotationAngle)) {
                var message = Resources.ToolRotationAngleNotFound;
                _console.AppendMessage(message, MessageLevel.Warning);
                return;
            }

            // The angle is mirrored for negative approach codes: with NegativeZ, an angle a
            // rotates by -a about Z.
            int factor = GetFactor(_approachAxis);
            var toolRotationMatrix = Matrix.Identity;
            if (positiveApproachAxisAt == "X") {
                toolRotationMatrix.RotateAroundX(_toolRotationAngle * factor);
            }
            else if (positiveApproachAxisAt == "Y") {
                toolRotationMatrix.RotateAroundY(_toolRotationAngle * factor);
            }
            else {
                toolRotationMatrix.RotateAroundZ(_toolRotationAngle * factor);
            }

            // The rotation is multiplied on the right of each point's frame after BuildFinalMatrix
            // has built it.
            foreach (var path in selectedPathPoints) {
                path.Position = path.Position * toolRotationMatrix;
            }
        }

        /// <summary>
        /// The build final matrix.
        /// </summary>
        /// <param name="s">
        /// The s.
        /// </param>
        /// <param name="_selectedPathPoints">
        /// The _selected path points.
        /// </param>
        /// <param name="secondaryAxis">
        /// The secondary axis.
        /// </param>
        /// <param name="alignToSecondary">
        /// The align to secondary.
        /// </param>
        /// <param name="positiveApproachAxisAt">
        /// The positive approach axis at.
        /// </param>
        private void BuildFinalMatrix(ISnapperSegment s, IList<ISnapperPosition> _selectedPathPoints, int secondaryAxis, int alignToSecondary, string positiveApproachAxisAt) {
            // The secondary code only decides which column the secondary direction fills; its sign
            // comes from factorSec below.
            var positiveSecondaryAxisAt = GetPositiveAxisAt(secondaryAxis);
            for (int i = 0; i < _selectedPathPoints.Count; i++) {
                // Reads the segment's original frame, which is still untouched at this point, and
                // applies the angle offset and push-pull rotations before the offset position is
                // put in.
                var tempAxis = GetRotatedAxis(s.Positions[i].Position);

                tempAxis.SetP(_selectedPathPoints[i].Position.GetP());

                // Each direction is the rotated frame's column named by its align code, with the
                // approach or secondary sign applied on top. For example, align NegativeY with
                // approach NegativeZ takes -O and negates it again to +O.
                var factor = GetFactor(_approachAxis);
                var factorSec = GetFactor(secondaryAxis);

                var positiveApproachAxis = GetDir(tempAxis, _alignToAxis) * factor;
                var positiveSecondaryAxis = GetDir(tempAxis, alignToSecondary) * factorSec;

                var final = GetFinalMatrix(positiveApproachAxisAt, positiveApproachAxis, positiveSecondaryAxisAt, positiveSecondaryAxis);
                final.SetP(tempAxis.GetP());
                // Nothing above makes the two directions perpendicular; Uniform is applied to the
                // assembled frame after P is set.
                final.Uniform();

                _selectedPathPoints[i].Position = final;
            }
        }

        /// <summary>
        /// Calculates the new offset on path
        /// </summary>
        /// <param name="prevPathDir">direction vector of the previous path part</param>
        /// <param name="nextPathDir">direction vector of the next path part</param>
        /// <param name="prevOffSetDir">offset direction of the previous path part</param>
        /// <param name="nextOffsetDir">offset direction of the next path part</param>
        /// <returns>offset by side with right length</returns>
        private Vector3 CalculateOffset(Vector3 prevPathDir, Vector3 nextPathDir, Vector3 prevOffSetDir, Vector3 nextOffsetDir) {
            // The callers pass the N axes of two frames as path directions. The opening angle is
            // measured between the reversed previous direction and the next one, about their cross
            // product.
            var openingAngle = Utils.OpeningAngleBetweenSurfaces((-1 * prevPathDir), nextPathDir, Vector3.Cross((-1 * prevPathDir), nextPathDir));
            var sinAngle = Math.Sin(openingAngle);
            // When the two parts are nearly parallel or reversed, the 1/sin terms below would blow
            // up, so the previous part's offset direction is returned as is.
            if (Math.Abs(sinAngle) < 0.01) {
                return prevOffSetDir;
            }

            // Takes the previous offset direction with its part along the next direction removed.
            // It then adds each part's offset component along the other part's direction, scaled
            // by 1/sin, so at a 90 degree corner those components keep their length and sharper
            // corners stretch them.
            var projVecOntoTriangle = prevOffSetDir - prevOffSetDir * nextPathDir * nextPathDir;
            var projPreOntoNext = ((prevOffSetDir * nextPathDir) / sinAngle) * nextPathDir;
            var projNextONPrev = ((nextOffsetDir * prevPathDir) / sinAngle) * prevPathDir;

            return projVecOntoTriangle + projPreOntoNext + projNextONPrev;
        }

        /// <summary>
        /// If not constOri then the ori will be transfered from the first path element
        /// to every element in the path.
        /// The P value of the original is used.
        /// </summary>
        /// <param name="selectedPathPoints">Matrix list of the points to edit</param>
        private void ConstOriForPath(IList<ISnapperPosition> selectedPathPoints) {
            // wantedOri lives across segments within one Filter call, so every
            // constant-orientation segment takes the orientation of the first point handled here.
            // CreateFinalPath only calls this for non-empty lists.
            wantedOri = wantedOri ?? selectedPathPoints[0].Position;
            if (selectedPathPoints.Count > 0) {
                foreach (var pos in selectedPathPoints) {
                    // Matrix is a value type (it is used as Matrix?), so each point gets its own
                    // copy with only P replaced.
                    var newOri = wantedOri.Value;
                    newOri.SetP(pos.Position.GetP());
                    pos.Position = newOri;
                }
            }
        }

        /// <summary>
        /// The create final path.
        /// </summary>
        /// <param name="s">
        /// The s.
        /// </param>
        private void CreateFinalPath(ISnapperSegment s) {
            // Holds offset copies of the segment's points. It stays empty when the segment's
            // positions are invalid, which leaves the later loops with nothing to do.
            IList<ISnapperPosition> _selectedPathPoints =  new List<ISnapperPosition>();

            // Must run first: it fills the list in position order and advances lastPosition point
            // by point.
            GenerateNormalAndSideOffsettedPositions(s, _selectedPathPoints);

            int secondaryAxis;
            int alignToSecondary;

            var positiveApproachAxisAt = GetPositiveApproachAxisAt();

            // A missing secondary axis or alignment property falls back to PositiveX.
            var secondaryAxisProperty = SnapperPath.Properties.FirstOrDefault(x => x.Name == SnapperPropertyNames.SECONDARYAXIS);
            secondaryAxis = secondaryAxisProperty != null ? (int) secondaryAxisProperty.Value : (int) AxisCode.PositiveX;

            var alignSecondaryProperty = SnapperPath.Properties.FirstOrDefault(x => x.Name == SnapperPropertyNames.ALIGNSECONDARY);
            alignToSecondary = alignSecondaryProperty != null ? (int) alignSecondaryProperty.Value : (int) AxisCode.PositiveX;

            BuildFinalMatrix(s, _selectedPathPoints, secondaryAxis, alignToSecondary, positiveApproachAxisAt);

            // Tool rotation comes after the frame is built, so it turns the finished frame.
            AddToolRotation(_selectedPathPoints, positiveApproachAxisAt);

            if (_selectedPathPoints.Count != 0) {
                var constOri = SnapperPath.Properties.FirstOrDefault(x => x.Name == SnapperPropertyNames.ORIENTATIONCONTROL);
                // An ORIENTATIONCONTROL value of 0 replaces the computed orientations, tool
                // rotation included, with one shared orientation while keeping each point's
                // position.
                if (constOri != null && (int) constOri.Value == 0) {
                    ConstOriForPath(_selectedPathPoints);
                }
            }

            // Writing back only here means all earlier steps read the segment's original frames;
            // the loop is bounded by both counts.
            for (int i = 0; i < _selectedPathPoints.Count && i < s.Positions.Count; i++) {
                s.Positions[i].Position = _selectedPathPoints[i].Position;
            }
        }

        /// <summary>
        /// The generate normal and side offsetted positions.
        /// </summary>
        /// <param name="s">
        /// The s.
        /// </param>
        /// <param name="_selectedPathPoints">
        /// The _selected path points.
        /// </param>
        private void GenerateNormalAndSideOffsettedPositions(ISnapperSegment s, ICollection<ISnapperPosition> _selectedPathPoints) {
            // Invalid positions produce no points at all, so the segment keeps its original
            // positions.
            if (!Utils.IsNotNullAndIsValid(s.Positions)) {
                return;
            }

            for (int i = 0; i < s.Positions.Count; i++) {
                // mat is a copy, so setting P changes only the new point and not the segment.
                var mat = s.Positions[i].Position;

                // GetPathPosition also updates lastPosition, so the points have to be visited in
                // order.
                mat.SetP(GetPathPosition(s, i));

                ISnapperPosition destPos = new SnapperPosition {
                    Position = mat
                };

                _selectedPathPoints.Add(destPos);
            }
        }

        /// <summary>
        /// The get dir.
        /// </summary>
        /// <param name="offsetMat">
        /// The offset mat.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The <see cref="Vector3"/>.
        /// </returns>
        private Vector3 GetDir(Matrix offsetMat, int value) {
            // Maps an axis code to the matching frame column, negated for negative codes.
            // PositiveZ and any unrecognised code give A.
            switch (value) {
                case (int) AxisCode.NegativeX:
                    return offsetMat.GetN() * -1.0;
                case (int) AxisCode.PositiveX:
                    return offsetMat.GetN();
                case (int) AxisCode.NegativeY:
                    return offsetMat.GetO() * -1.0;
                case (int) AxisCode.PositiveY:
                    return offsetMat.GetO();
                case (int) AxisCode.NegativeZ:
                    return offsetMat.GetA() * -1.0;
                default:
                    return offsetMat.GetA();
            }
        }

        /// <summary>
        /// The get factor.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        private int GetFactor(int value) {
            // Only the three negative codes give -1; every other value, unknown ones included,
            // gives 1.
            switch (value) {
                case (int) AxisCode.NegativeX:
                    return -1;
                case (int) AxisCode.PositiveX:
                    return 1;
                case (int) AxisCode.NegativeY:
                    return -1;
                case (int) AxisCode.PositiveY:
                    return 1;
                case (int) AxisCode.NegativeZ:
                    return -1;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// The get offset.
        /// </summary>
        /// <param name="s">
        /// The s.
        /// </param>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <param name="nextPosition">
        /// The next position.
        /// </param>
        /// <param name="prevPosition">
        /// The prev position.
        /// </param>
        /// <returns>
        /// The <see cref="Vector3"/>.
        /// </returns>
        private Vector3 GetOffset(ISnapperSegment s, int index, IPosition nextPosition, Matrix? prevPosition) {
            Vector3 sideOffset;
            Vector3 normalOffset;

            // The current point's O and A serve as offset directions whenever no neighbour is
            // blended in.
            var preOri = s.Positions[index].Position.GetO();
            var preAppr = s.Positions[index].Position.GetA();

            // Case 1 applies when the next point lies within 0.1 of this one. At a segment end
            // that is the next segment's first point; otherwise it is the following point. The
            // offset is blended across the corner, with this point as the earlier part.
            if (nextPosition != null) {
                var curPos = s.Positions[index].Position.GetP();
                if (curPos.EqualsThreshold(nextPosition.Position.GetP(), 0.1)) {
                    var nextOri = nextPosition.Position.GetO();
                    var nextAppr = nextPosition.Position.GetA();

                    var prevN = s.Positions[index].Position.GetN();
                    var currentN = nextPosition.Position.GetN();

                    sideOffset = _sideOffset * CalculateOffset(prevN, currentN, preOri, nextOri);
                    normalOffset = _normalOffset * CalculateOffset(prevN, currentN, preAppr, nextAppr);
                    return sideOffset + normalOffset;
                }
            }
            // Case 2 applies when the previously handled point lies within 0.1 of this one, and it
            // is blended in as the earlier part. It is also reached when a next point exists but
            // is farther away.
            if (prevPosition != null && prevPosition.Value.GetP().EqualsThreshold(s.Positions[index].Position.GetP(), 0.1)) {
                var preOri2 = prevPosition.Value.GetO();
                var preAppr2 = prevPosition.Value.GetA();
                var prevN = prevPosition.Value.GetN();
                var currentN = s.Positions[index].Position.GetN();

                sideOffset = _sideOffset * CalculateOffset(prevN, currentN, preOri2, preOri);
                normalOffset = _normalOffset * CalculateOffset(prevN, currentN, preAppr2, preAppr);
            }
            else {
                // Case 3: with no coinciding neighbour, the plain offset O * side + A * normal is
                // used. For example, side 2 and normal 1 move the point 2 along O and 1 along A.
                var preOriOutside = s.Positions[index].Position.GetO();
                var preApprOutside = s.Positions[index].Position.GetA();
                sideOffset = preOriOutside * _sideOffset;
                normalOffset = preApprOutside * _normalOffset;
            }
            return sideOffset + normalOffset;
        }

        /// <summary>
        /// The get path position.
        /// </summary>
        /// <param name="s">
        /// The s.
        /// </param>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <returns>
        /// The <see cref="Vector3"/>.
        /// </returns>
        private Vector3 GetPathPosition(ISnapperSegment s, int index) {
            // Finds the first non-empty segment after s in the filtered list. If s is not in that
            // list, IndexOf gives -1 and the first non-empty filtered segment is chosen.
            var currentSegment = SnapperPath.FilteredSegments.FirstOrDefault(seg => seg.Positions.Count > 0 && SnapperPath.FilteredSegments.IndexOf(seg) > SnapperPath.FilteredSegments.IndexOf(s));
            var nextPosition = currentSegment?.Positions?.FirstOrDefault();
            Vector3 positionOffset;
            // If either offset is missing, each point is counted for the warning and keeps its
            // original position, and lastPosition is not updated.
            if (double.IsNaN(_normalOffset) || double.IsNaN(_sideOffset)) {
                TrackMessage(index, SnapperPath.FilteredSegments.IndexOf(s));
                return s.Positions[index].Position.GetP();
            }

            // Segment ends use the next segment's first point as neighbour. For example, a segment
            // ending at (100,0,0) followed by one starting at (100,0,0.05) is blended in
            // GetOffset. At index 0 the next segment's first point is checked first, and
            // lastPosition, the previous segment's end, second.
            if (index == s.Positions.Count - 1 || index == 0) {
                // The plain offset is used only when there is neither a following segment nor any
                // earlier point.
                if (nextPosition == null && !lastPosition.HasValue) {
                    //Last element
                    var preOriOutside = s.Positions[index].Position.GetO();
                    var preApprOutside = s.Positions[index].Position.GetA();
                    positionOffset = preOriOutside * _sideOffset + preApprOutside * _normalOffset;
                }
                else {
                    positionOffset = GetOffset(s, index, nextPosition, lastPosition);
                }
            }
            else {
                // Interior points use the following point of the same segment and the previous
                // point as neighbours.
                positionOffset = GetOffset(s, index, s.Positions[index + 1], lastPosition);
            }

            // Stores the original frame, not the offset one, so the next comparison is made
            // between unmoved positions.
            lastPosition = s.Positions[index].Position;

            return s.Positions[index].Position.GetP() + positionOffset;
        }

        /// <summary>
        /// The get positive approach axis at.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private string GetPositiveApproachAxisAt() {
            // Only the axis letter matters here; GetFactor handles the sign, and unknown codes
            // count as Z.
            switch (_approachAxis) {
                case (int) AxisCode.PositiveX:
                case (int) AxisCode.NegativeX:
                    return "X";
                case (int) AxisCode.PositiveY:
                case (int) AxisCode.NegativeY:
                    return "Y";
                default:
                    return "Z";
            }
        }

        /// <summary>
        /// The get positive axis at.
        /// </summary>
        /// <param name="orientationIndex">
        /// The orientation index.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private string GetPositiveAxisAt(int orientationIndex) {
            // Same mapping as for the approach axis, applied to the secondary axis code.
            switch (orientationIndex) {
                case (int) AxisCode.PositiveX:
                case (int) AxisCode.NegativeX:
                    return "X";
                case (int) AxisCode.PositiveY:
                case (int) AxisCode.NegativeY:
                    return "Y";
                default:
                    return "Z";
            }
        }

        /// <summary>
        /// The get rotated axis.
        /// </summary>
        /// <param name="pathPos">
        /// The path pos.
        /// </param>
        /// <returns>
        /// The <see cref="Matrix"/>.
        /// </returns>
        private Matrix GetRotatedAxis(Matrix pathPos) {
            // Applies the angle offset rotation about X first, then the push-pull rotation about
            // Y, both multiplied on the right.
            pathPos *= _pathRotationOffset1;
            pathPos *= _pathRotationPushPullAngle1;
            return pathPos;
        }

        /// <summary>
        /// The send message.
        /// </summary>
        private void SendMessage() {
            // Reports the 1-based point and segment numbers of the first affected point, plus the
            // total count.
            if (messageHasBeenSend > 0) {
                // string.Format throws ArgumentNullException for a null format, so a missing
                // resource string silently drops the warning.
                try {
                    var message = string.Format(CultureInfo.CurrentCulture, Resources.NormalAndSideOffsetNotFound, messageFirstIndex + 1, messageFirstSegement + 1, messageHasBeenSend);
                    _console.AppendMessage(message, MessageLevel.Warning);
                }
                catch (ArgumentNullException) {
                }
            }
        }

        /// <summary>
        /// The track message.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <param name="segement">
        /// The segement.
        /// </param>
        private void TrackMessage(int index, int segement) {
            // Only the first call sets the reported location; every call adds one to the count.
            if (messageHasBeenSend == 0) {
                messageFirstIndex = index;
                messageFirstSegement = segement;
            }
            messageHasBeenSend++;
        }

        #endregion
    }
}
