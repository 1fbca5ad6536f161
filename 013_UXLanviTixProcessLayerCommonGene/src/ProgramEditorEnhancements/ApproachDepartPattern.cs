/*
 * Builds named approach/depart patterns on demand. Each pattern is an ordered list of segments,
 * and each is built by a factory in a name-to-factory table that is created lazily. Every factory
 * call constructs a fresh pattern, so callers can edit the result without touching other patterns.
 * GetPattternByName looks the name up in Patterns and falls back to an empty pattern, and
 * PatternNameList exposes the same keys.
 */
namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements
{
    using System.Collections.Generic;
    using System.Linq;

    using UX.LanviTix.ProcessLayer.Shared.Enums;

    /// <summary>
    /// A pattern is itself the segment list, so segment order is list order; ShouldFill and Name
    /// travel with it.
    /// </summary>
    public class ApproachDepartPattern: List<ApproachDepartPatternSegment>, IApproachDepartPattern
    {
        public static readonly string COLLISIONFREE = "COLLISION FREE";

        public static readonly string SIMPLE = "SIMPLE";

        /// <summary>
        /// SIMPLE must stay declared above this line, because static field initializers run in
        /// textual order and moving this line up would leave it null.
        /// </summary>
        public static readonly string DEFAULT_PATTERN = SIMPLE;

        public static readonly string EMPTY = "EMPTY";

        public static readonly string NONAME = "Not named";

        public static readonly string NONE = "NONE";

        public static readonly string USER_DEFINED = "USER DEFINED";

        /// <summary>
        /// Maps each name to a factory rather than an instance, so every lookup yields a new
        /// pattern; it is created on the first access of Patterns.
        /// </summary>
        private static Dictionary<string, System.Func<ApproachDepartPattern>> _patterns;

        /// <summary>
        /// Empty and Simple keep true, while CollisionFree and UserDefined set false.
        /// </summary>
        public bool ShouldFill { get; set; } = true;

        public string Name { get; set; }

        public ApproachDepartPattern()
        {
            // Gives unnamed patterns a distinguishing name such as "Not named 46104728"; the
            // object initializers in the factories overwrite it afterwards.
            this.Name = $"{NONAME} {this.GetHashCode()}";
        }

        public static IList<string> PatternNameList => Patterns.Keys.ToList();

        public static Dictionary<string, System.Func<ApproachDepartPattern>> Patterns
        {
            get
            {
                // Built once on first use; later calls return the same dictionary.
                if (_patterns == null)
                {
                    _patterns = new Dictionary<string, System.Func<ApproachDepartPattern>>();
                    // NONE and EMPTY both produce the Empty pattern, whose Name is EMPTY, so a
                    // pattern fetched as NONE reports the name EMPTY.
                    _patterns.Add(NONE, () => Empty);
                    _patterns.Add(EMPTY, () => Empty);
                    _patterns.Add(SIMPLE, () => Simple);
                    _patterns.Add(COLLISIONFREE, () => CollisionFree);
                    _patterns.Add(USER_DEFINED, () => UserDefined);
                }
                return _patterns;
            }
        }

        private static ApproachDepartPattern CollisionFree
        {
            get
            {
                // Two segments, not filled: first a Goal segment of length 20 at velocity 0.02
                // along -Z of the previous frame, then a Start segment of length 200 at velocity 2
                // along +Z of the tool frame.
                var pattern = new ApproachDepartPattern
                                  {
                                      ShouldFill = false,
                                      Name = COLLISIONFREE
                                  };
                // Only the translation part is set. The segment setter normalizes it, and (0, 0,
                // -1) is already unit length, so it passes through unchanged.
                var goalDirection = TelveVo.Create3D.Matrix.Identity;
                goalDirection.SetP(new TelveVo.Create3D.Vector3(0, 0, -1));
                pattern.Add(new ApproachDepartPatternSegment
                                {
                                    Name = "Goal",
                                    SystemOfReference = SystemOfReference.PreviousFrame,
                                    DefaultLength = 20,
                                    DefaultVelocity = 0.02,
                                    RelativeDirectionAndRotation = goalDirection
                                });
                var startDirection = TelveVo.Create3D.Matrix.Identity;
                startDirection.SetP(new TelveVo.Create3D.Vector3(0, 0, 1));
                pattern.Add(new ApproachDepartPatternSegment
                                {
                                    Name = "Start",
                                    SystemOfReference = SystemOfReference.Tool,
                                    DefaultLength = 200.0,
                                    DefaultVelocity = 2,
                                    RelativeDirectionAndRotation = startDirection
                                });
                return pattern;
            }
        }

        private static ApproachDepartPattern Empty
        {
            get
            {
                var pattern = new ApproachDepartPattern { Name = EMPTY };
                return pattern;
            }
        }

        private static ApproachDepartPattern Simple
        {
            get
            {
                // Three segments: Near and Approach both point along -Z of the previous frame,
                // with lengths 20 and 50 and velocities 0.02 and 0.2; Via follows along +Z of the
                // tool frame with length 200 and velocity 2.
                var pattern = new ApproachDepartPattern { Name = SIMPLE };
                var goalDirection = TelveVo.Create3D.Matrix.Identity;
                goalDirection.SetP(new TelveVo.Create3D.Vector3(0, 0, -1));

                pattern.Add(new ApproachDepartPatternSegment
                                {
                                    Name = "Near",
                                    SystemOfReference = SystemOfReference.PreviousFrame,
                                    DefaultLength = 20,
                                    DefaultVelocity = 0.02,
                                    RelativeDirectionAndRotation = goalDirection
                                });

                var approachDirection = TelveVo.Create3D.Matrix.Identity;
                approachDirection.SetP(new TelveVo.Create3D.Vector3(0, 0, -1));
                pattern.Add(new ApproachDepartPatternSegment
                                {
                                    Name = "Approach",
                                    SystemOfReference = SystemOfReference.PreviousFrame,
                                    DefaultLength = 50,
                                    DefaultVelocity = 0.2,
                                    RelativeDirectionAndRotation = approachDirection
                                });

                var startDirection = TelveVo.Create3D.Matrix.Identity;
                startDirection.SetP(new TelveVo.Create3D.Vector3(0, 0, 1));
                pattern.Add(new ApproachDepartPatternSegment
                                {
                                    Name = "Via",
                                    SystemOfReference = SystemOfReference.Tool,
                                    DefaultLength = 200.0,
                                    DefaultVelocity = 2,
                                    RelativeDirectionAndRotation = startDirection
                                });

                return pattern;
            }
        }

        private static ApproachDepartPattern UserDefined
        {
            get
            {
                // Has no segments and, unlike Empty, sets ShouldFill to false.
                var pattern = new ApproachDepartPattern { Name = USER_DEFINED, ShouldFill = false };
                return pattern;
            }
        }

        public static ApproachDepartPattern GetPattternByName(string patternName)
        {
            System.Func<ApproachDepartPattern> func;
            // Each call invokes the factory, so two calls with the same name return distinct
            // objects; an unknown name yields a new Empty pattern rather than null.
            if (Patterns.TryGetValue(patternName, out func))
            {
                return func();
            }
            return Empty;
        }
    }
}
