/*
 * Abstract base for the movement behaviours that a MovementBase delegates to. Init must be called
 * with the owning MovementBase before any member that reads moveBase. Derived classes supply the
 * motion kind, the frame and movement data factories, the inline-form elements and the logbook
 * text through the abstract members. The virtual hooks do nothing by default. The class also
 * classifies a base number by reading the MACHINE_FRAME_DAT and MACHINE_DEF variables, and from
 * that builds the base call expression used in generated code.
 */
using System;
using System.Collections.Generic;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.MovementBasics.Behaviours
{
    /// <summary>
    /// Base class for movement behaviours
    /// </summary>
    public abstract class MovementBehaviourBase
    {
        /// <summary>
        /// Access-right keys. A derived behaviour checks them to decide which motion types to
        /// offer, either the S-prefixed set or the older set.
        /// </summary>
        protected internal const string AccessRightNewMotionKey = "NewMotionILF";
        protected internal const string AccessRightOldMotionKey = "OldMotionILF";

        /// <summary>
        /// Holds the MovementBase passed to Init. It stays null until Init runs, and every helper
        /// below dereferences it.
        /// </summary>
        protected MovementBase moveBase;

        internal virtual bool HasPosition => true;

        public abstract bool IsCartesian { get; }
        public abstract Movements Movement { get; }

        /// <summary>
        /// Backing field for the virtual IsRoboTeamAllowed. It starts as true, and a derived class
        /// may override the property with its own storage.
        /// </summary>
        private bool isRoboTeamAllowed = true;

        protected MovementBehaviourBase()
        {
        }

        /// <summary>
        /// Stores the reference without checking it. A null argument only fails later, when a
        /// member uses moveBase.
        /// </summary>
        public void Init(MovementBase movementBase)
        {
            this.moveBase = movementBase;
        }

        public virtual bool NeedsHelpPoint => false;

        protected internal virtual void OnFirstUsing()
        {
        }

        [Obsolete("Please use CodeGenerationProperty for specifying a custom generator.")]
        protected internal virtual StatementList OnGenerateKrlModel(StatementList statements) => null;
        protected internal virtual void OnInitialized()
        {
        }

        protected internal virtual void OnCloseIlf()
        {
        }

        public virtual bool IsRoboTeamAllowed
        {
            get { return this.isRoboTeamAllowed; }
            set { this.isRoboTeamAllowed = value; }
        }

        protected internal abstract void AddElementsBefore();

         /// <summary>
         /// Implemented by derived behaviours. It decides whether another inline form may insert
         /// code at the given fold start line.
         /// </summary>
         protected internal abstract bool CanExternalInlineFormInsertCode(string providerName, InlineFormParameters parameters, int foldStartLineNumber);

         protected internal abstract FrameData CreateFrameData();

         protected internal abstract MovementData CreateMovementData();

         protected internal abstract string GetLineChangedEntryForLogBook();


         internal string InitialPointVariableName { get; set; }
         internal string InitialHelpPointVariableName { get; set; }

         /// <summary>
         /// The kinematic kinds that GetKinematicTypeFromBaseNo can return.
         /// GetBaseCallWithKinematic has one base-call form for each kind.
         /// </summary>
         protected internal enum KinematicType
         {
             Base,
             LinkedKinematic,
             ExternalKinematic,
             ExternalBase
         }

         /// <summary>
         /// A base number of zero or less returns Base without reading any variable. Otherwise
         /// MACH_DEF_INDEX is read: 0 means Base, a negative value throws InvalidDataException, and
         /// a positive value reads MECH_TYPE and COOP_KRC_INDEX of that MACHINE_DEF entry. All type
         /// names are compared ignoring case with the invariant culture.
         /// </summary>
         protected internal KinematicType GetKinematicTypeFromBaseNo(int baseNumber)
         {
             KinematicType kinematicType = KinematicType.Base;
             if (baseNumber > 0)
             {
                 var machFrameDatKey = $"MACHINE_FRAME_DAT[{baseNumber}].MACH_DEF_INDEX";
                 var machDefIndex = this.moveBase.Variables.GetIntVariable(machFrameDatKey);
                 if (machDefIndex > 0)
                 {
                     var mechType = this.moveBase.Variables.GetVariable<string>($"MACHINE_DEF[{machDefIndex}].MECH_TYPE");
                     var landaliaCoopKrlIndex = this.moveBase.Variables.GetIntVariable($"MACHINE_DEF[{machDefIndex}].COOP_KRC_INDEX");
                     // For a robot, a cooperation index above 1 means a linked kinematic, and
                     // exactly 1 means a plain base. For example, base 3 with MACH_DEF_INDEX 2,
                     // MECH_TYPE "#robot" and COOP_KRC_INDEX 2 gives LinkedKinematic. An index of
                     // 0 or less throws.
                     if (string.Compare(mechType, "#ROBOT", System.Globalization.CultureInfo.InvariantCulture,
                             System.Globalization.CompareOptions.IgnoreCase) == 0)
                     {
                         if (landaliaCoopKrlIndex > 1)
                         {
                             kinematicType = KinematicType.LinkedKinematic;
                         }
                         else if (landaliaCoopKrlIndex == 1)
                         {
                             kinematicType = KinematicType.Base;
                         }
                         else
                         {
                             throw new System.IO.InvalidDataException(
                                 $"MACHINE_DEF[{machDefIndex}].MECH_TYPE={mechType}, MACHINE_DEF[{machDefIndex}].COOP_KRC_INDEX={landaliaCoopKrlIndex}");
                         }
                     }
                     else if (string.Compare(mechType, "#NONE", System.Globalization.CultureInfo.InvariantCulture,
                         System.Globalization.CompareOptions.IgnoreCase) == 0)
                     {
                         // "#NONE" is only valid with cooperation index 0. Any other index throws
                         // InvalidDataException with both values in the message.
                         if (landaliaCoopKrlIndex == 0)
                         {
                             kinematicType = KinematicType.Base;
                         }
                         else
                         {
                             throw new System.IO.InvalidDataException(
                                 $"MACHINE_DEF[{machDefIndex}].MECH_TYPE={mechType}, MACHINE_DEF[{machDefIndex}].COOP_KRC_INDEX={landaliaCoopKrlIndex}");
                         }
                     }
                     else if (string.Compare(mechType, "#EASYS", System.Globalization.CultureInfo.InvariantCulture,
                                  System.Globalization.CompareOptions.IgnoreCase) == 0
                              || string.Compare(mechType, "#EBSYS", System.Globalization.CultureInfo.InvariantCulture,
                                  System.Globalization.CompareOptions.IgnoreCase) == 0
                              || string.Compare(mechType, "#ECSYS", System.Globalization.CultureInfo.InvariantCulture,
                                  System.Globalization.CompareOptions.IgnoreCase) == 0
                              || string.Compare(mechType, "#EDSYS", System.Globalization.CultureInfo.InvariantCulture,
                                  System.Globalization.CompareOptions.IgnoreCase) == 0
                              || string.Compare(mechType, "#EESYS", System.Globalization.CultureInfo.InvariantCulture,
                                  System.Globalization.CompareOptions.IgnoreCase) == 0
                              || string.Compare(mechType, "#EFSYS", System.Globalization.CultureInfo.InvariantCulture,
                                  System.Globalization.CompareOptions.IgnoreCase) == 0)
                     {
                         // For the six external system types "#EASYS" to "#EFSYS", an index above
                         // 1 means linked and exactly 1 means an external kinematic. Zero or
                         // negative throws.
                         if (landaliaCoopKrlIndex > 1)
                         {
                             kinematicType = KinematicType.LinkedKinematic;
                         }
                         else if (landaliaCoopKrlIndex == 1)
                         {
                             kinematicType = KinematicType.ExternalKinematic;
                         }
                         else
                         {
                             throw new System.IO.InvalidDataException(
                                 $"MACHINE_DEF[{machDefIndex}].MECH_TYPE={mechType}, MACHINE_DEF[{machDefIndex}].COOP_KRC_INDEX={landaliaCoopKrlIndex}");
                         }
                     }
                     else if (string.Compare(mechType, "#CONVEYOR", System.Globalization.CultureInfo.InvariantCulture,
                         System.Globalization.CompareOptions.IgnoreCase) == 0)
                     {
                         // A conveyor always maps to ExternalBase, and its cooperation index is
                         // not checked.
                         kinematicType = KinematicType.ExternalBase;
                     }
                     else
                     {
                         // Any other mechanism type is not handled and raises
                         // NotImplementedException naming that type.
                         throw new System.NotImplementedException(
                             $"MACHINE_DEF[{machDefIndex}].MECH_TYPE={mechType}");
                     }
                 }
                 else if (machDefIndex == 0)
                 {
                     kinematicType = KinematicType.Base;
                 }
                 else
                 {
                     throw new System.IO.InvalidDataException($"MACHINE_FRAME_DAT[{baseNumber}].MACH_DEF_INDEX={machDefIndex}");
                 }
             }
             return kinematicType;
         }

         /// <summary>
         /// Classifies FrameData.CurrentBaseIndex and builds a call whose arguments refer to
         /// "&lt;frame data variable&gt;.BASE_NO". For example, if the name generator returns "F1"
         /// for "FrameData", a plain base gives SBASE(F1.BASE_NO).
         /// </summary>
         protected internal Call GetBaseCallWithKinematic()
         {
             Call baseCall;

             var kinematicType = GetKinematicTypeFromBaseNo(moveBase.FrameData.CurrentBaseIndex);

             // This one expression object is passed into each K_* call of the LK, EK and EB forms.
             var baseIdExpression = new Id {Name = $"{moveBase.NameGeneratorVariable["FrameData"]}.BASE_NO"};

             switch (kinematicType)
             {
                 case KinematicType.Base:
                     baseCall = new Call("SBASE",
                         new Id {Name = $"{moveBase.NameGeneratorVariable["FrameData"]}.BASE_NO"});

                     break;

                 case KinematicType.LinkedKinematic:
                     // Linked kinematic: LK with four arguments in the order K_ROOT, K_ADDR,
                     // K_OFFS, K_TYPE.
                     baseCall = new Call("LK");
                     baseCall.Arguments = new List<Expression>
                     {
                         new Expression(new Call("K_ROOT", baseIdExpression)),
                         new Expression(new Call("K_ADDR", baseIdExpression)),
                         new Expression(new Call("K_OFFS", baseIdExpression)),
                         new Expression(new Call("K_TYPE", baseIdExpression))
                     };

                     break;

                 case KinematicType.ExternalKinematic:
                     // External kinematic: EK with three arguments. Here K_TYPE comes before
                     // K_OFFS, unlike the LK order.
                     baseCall = new Call("EK");
                     baseCall.Arguments = new List<Expression>
                     {
                         new Expression(new Call("K_ROOT", baseIdExpression)),
                         new Expression(new Call("K_TYPE", baseIdExpression)),
                         new Expression(new Call("K_OFFS", baseIdExpression))
                     };

                     break;

                 case KinematicType.ExternalBase:
                     // External base: EB with K_ROOT, K_NAME, K_OFFS and K_SHIFT.
                     baseCall = new Call("EB");
                     baseCall.Arguments = new List<Expression>
                     {
                         new Expression(new Call("K_ROOT", baseIdExpression)),
                         new Expression(new Call("K_NAME", baseIdExpression)),
                         new Expression(new Call("K_OFFS", baseIdExpression)),
                         new Expression(new Call("K_SHIFT", baseIdExpression))
                     };

                     break;

                 // GetKinematicTypeFromBaseNo only returns the four enum members handled above, so
                 // this branch is reached only if the enum gains a member without a case here.
                 default:
                     throw new System.IO.InvalidDataException("Unknown kinematic type!");
             }
             return baseCall;
         }
    }
}
