/*
 * Answers questions about the movement inline form held in MovementBase by type-testing the form
 * and its MovementBehaviour. It combines those tests with the team settings from the sync setting
 * manager and with overrides from the injection facade. Nothing is cached, so each property
 * reflects the current MovementBase, which can be replaced after construction. The behaviour tests
 * read MovementBase.MovementBehaviour directly, so MovementBase and its behaviour must be set
 * before any of those properties is read.
 */
using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;
using BelneVel.Common.Technology.AbstractionLayer.Interfaces;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.MovementBasics.Behaviours;
using BelneVel.Common.Technology.RoboTeam.Interfaces;

namespace BelneVel.Common.Technology.RoboTeam
{
    public class IlfInfoFacade : IIlfInformationFacade
    {
        private readonly IInjectionFacade injectionFacade;
        private readonly ISyncSettingManager teamConfiguration;

        public IlfInfoFacade(ISyncSettingManager teamConfiguration, MovementBase movementBase, IInjectionFacade injectionFacade)
        {
            this.MovementBase = movementBase;
            this.teamConfiguration = teamConfiguration;
            this.injectionFacade = injectionFacade;
        }
        
        /// <summary>
        /// Each behaviour property matches one concrete behaviour type with an is test, so a
        /// subclass of that type also matches.
        /// </summary>
        public bool IsSplineBlock => this.MovementBase.MovementBehaviour is MovementBehaviourSplineBlock;

        public bool IsPtpSplineBlock => this.MovementBase.MovementBehaviour is MovementBehaviourSplineBlockPtp;

        public bool IsSplinePtpProvider => this.MovementBase.MovementBehaviour is MovementBehaviourSptp;

        public bool IsSplineCircProvider => this.MovementBase.MovementBehaviour is MovementBehaviourScirc;

        public bool IsSplineLinProvider => this.MovementBase.MovementBehaviour is MovementBehaviourSlin;
        
        /// <summary>
        /// Through IsSplineProvider this reduces to SPL, SLIN or SCIRC behaviours; SPTP is not
        /// among them, so an SPTP behaviour gives false here.
        /// </summary>
        public bool IsSplineMovementProvider => this.IsSplineLinProvider || 
                                                this.IsSplineCircProvider ||
                                                this.IsSplineProvider;

        public bool IsOldOrNewMovementProvider => this.IsNewMovementProvider || this.IsOldMovementProvider;

        public bool IsOldMovementProvider => this.MovementBase is OldMovementInlineForm;

        public bool IsNewMovementProvider => this.MovementBase is NewMovementInlineForm;

        public bool IsRoboTeamAllowedByIlf
        {
            get
            {
                return this.MovementBase.MovementBehaviour.IsRoboTeamAllowed;
            }
        }

        /// <summary>
        /// Widens IsSynchronizable: an old or new movement form also counts when the team has more
        /// than one member and is active, without consulting IsRoboTeamAllowedByIlf. Example: a
        /// NewMovementInlineForm with TeamCount 2, IsActive true and a behaviour that disallows the
        /// team gives false for IsSynchronizable but true here.
        /// </summary>
        public bool IsSynchronizableForSyncButton =>
            this.IsSynchronizable || (this.IsOldOrNewMovementProvider && 
                                     this.teamConfiguration.ActualSyncSetting.TeamSetting.TeamCount > 1 &&
                                     this.teamConfiguration.ActualSyncSetting.TeamSetting.IsActive);

        public bool IsSynchronizable
        {
            get
            {
                // Only CIRC, LIN, spline block, PTP spline block and SPL, SLIN or SCIRC behaviours
                // qualify; PTP and SPTP fall through to false.
                if (this.IsCircProvider || 
                    this.IsLinProvider ||
                    this.IsSynchronizableSpline)
                {
                    // A team of one, or an inactive team setting, yields false whatever the
                    // behaviour allows; only after both checks does the behaviour's own flag
                    // decide.
                    if (this.teamConfiguration.ActualSyncSetting.TeamSetting.TeamCount > 1 && 
                        this.teamConfiguration.ActualSyncSetting.TeamSetting.IsActive)
                    {
                        return this.IsRoboTeamAllowedByIlf;
                    }
                }

                return false;
            }
        }

        public MovementBase MovementBase { get; set; }

        public string SoftkeyBarName
        {
            get
            {
                // An injected non-empty name wins over every type-based choice below; the facade
                // returns null when no handler answers, and that falls through like an empty name.
                var softkeyBarName = this.injectionFacade.GetSoftkeyBarName(this.MovementBase);
                if (!string.IsNullOrEmpty(softkeyBarName))
                {
                    return softkeyBarName;
                }
                
                // Form types are tested before behaviour types, so an old or new movement form
                // keeps its own two bar names, joined by a semicolon, whatever its behaviour is.
                if (this.MovementBase is NewMovementInlineForm)
                {
                    const string HelpTargetSoftkeyBarName = "BelneVel.BasisTech.InlineForms.Movement.TouchUpSplineSoftKeyBar;BelneVel.BasisTech.InlineForms.Movement.TouchUpHelpTargetSplineSoftKeyBar";
                    softkeyBarName = HelpTargetSoftkeyBarName;
                }
                else if (this.MovementBase is OldMovementInlineForm)
                {
                    const string HelpTargetSoftkeyBarName = "BelneVel.BasisTech.InlineForms.Movement.TouchUpSoftKeyBar;BelneVel.BasisTech.InlineForms.Movement.TouchUpHelpTargeSoftKeyBar";
                    softkeyBarName = HelpTargetSoftkeyBarName;
                }
                else if (this.IsCircProvider)
                {
                    const string SplineSoftKeysName = "BelneVel.BasisTech.InlineForms.Movement.TouchUpHelpTargeSoftKeyBar";
                    softkeyBarName = SplineSoftKeysName;
                }
                else if (this.IsSplineCircProvider)
                {
                    const string CircSoftKeysName = "BelneVel.BasisTech.InlineForms.Movement.TouchUpHelpTargetSplineSoftKeyBar";
                    softkeyBarName = CircSoftKeysName;
                }
                else if (this.IsLinProvider)
                {
                    const string LinSoftKeysName = "BelneVel.BasisTech.InlineForms.Movement.TouchUpSoftKeyBar";
                    softkeyBarName = LinSoftKeysName;
                }
                else if (this.IsSplineLinProvider || this.IsSplProvider)
                {
                    const string TouchUpSplineSoftKeyBarName = "BelneVel.BasisTech.InlineForms.Movement.TouchUpSplineSoftKeyBar";
                    softkeyBarName = TouchUpSplineSoftKeyBarName;
                }
                else if (this.IsSplineBlock || this.IsPtpSplineBlock)
                {
                    softkeyBarName = "Default";
                }
                else
                {
                    return "Default";
                }

                return softkeyBarName;
            }
        }

        private bool IsCircProvider => this.MovementBase.MovementBehaviour is MovementBehaviourCirc;
        
        private bool IsLinProvider => this.MovementBase.MovementBehaviour is MovementBehaviourLin;

        private bool IsPtpProvider => this.MovementBase.MovementBehaviour is MovementBehaviourPtp;

        private bool IsSplProvider => this.MovementBase.MovementBehaviour is MovementBehaviourSpl;
        
        private bool IsSplineProvider => this.IsSplProvider || 
                                         this.IsSplineLinProvider || 
                                         this.IsSplineCircProvider;
        
        /// <summary>
        /// Groups every spline form accepted by IsSynchronizable: both block kinds plus the SPL,
        /// SLIN and SCIRC behaviours.
        /// </summary>
        private bool IsSynchronizableSpline => this.IsSplineBlock ||
                                               this.IsPtpSplineBlock ||
                                               this.IsSplineMovementProvider;
    }
}
