/*
 * Wraps one analyser message's result-type flags for an options list and splits them into two
 * pickable parts. One part is a primary severity: Notification, Suggestion, Warning, Error or
 * None. The other is an additional flag: Secondary, Deprecated or None. Each set masks the
 * incoming value and resolves it to an entry of the matching list. ResultType ORs the two chosen
 * entries back together. Setting the primary part also refreshes ResultInfo, from which
 * PrimaryColor is read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using BelneVel.CoreUtil;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using BelneVel.Krl2.Analysers;
using BelneVel.CoreUtil.Windows;
using BelneVel.Editors;
using BelneVel.Editors.Common;


namespace BelneVel.EditorsAdapter.Common.OptionPages
{ 
    public class AnalyzerSettingViewModel : NotifyPropertyChanged
    {
        Visibility visibility;
        /// <summary>
        /// One instance is placed in both lists, so a None choice in either picker compares as the
        /// same object.
        /// </summary>
        readonly TypeViewModel noneViewModel;
        TypeViewModel primaryFlag;
        TypeViewModel additionalFlag;

        /// <summary>
        /// Both lists must exist before the two Set calls, because each call looks its value up in
        /// them.
        /// </summary>
        public AnalyzerSettingViewModel(BackgroundAnalyser analyser, string messageId, AnalyserResultType resultType)
		{
            noneViewModel = new TypeViewModel(AnalyserResultType.None, true);
            PossibleTypes = new List<TypeViewModel>()
            {
                new TypeViewModel(AnalyserResultType.Notification,true),
                new TypeViewModel(AnalyserResultType.Suggestion,true),
                new TypeViewModel(AnalyserResultType.Warning,true),
                new TypeViewModel(AnalyserResultType.Error,true),
                noneViewModel
            };
            AdditionalFlags = new List<TypeViewModel>()
            {
                noneViewModel,
                new TypeViewModel(AnalyserResultType.Secondary,false),
                new TypeViewModel(AnalyserResultType.Deprecated,false)
            };
			this.Analyser = analyser;
			this.MessageId = messageId;
            // For example, Warning | Deprecated resolves to the Warning entry here and the
            // Deprecated entry below, and ResultType later rebuilds Warning | Deprecated.
            SetPrimaryFlag(resultType);
            SetAdditionalFlag(resultType);
		}

		public IEnumerable<TypeViewModel> PossibleTypes { get; private set; }
        public List<TypeViewModel> AdditionalFlags { get; private set; }

        public Brush PrimaryColor 
        {
            get 
            {
                return ResultInfo.Brush;
            }
        }
        /// <summary>
        /// Deprecated is tested first and shows red, Secondary shows black at half opacity, and
        /// anything else shows plain black.
        /// </summary>
        public Brush AdditionalColor
        {
            get 
            {
                if ((AdditionalFlag.Value & AnalyserResultType.Deprecated) == AnalyserResultType.Deprecated)
                    return Brushes.Red;
                if ((AdditionalFlag.Value & AnalyserResultType.Secondary) == AnalyserResultType.Secondary)
                {
                    // Each read creates a new brush, which is frozen so WPF treats it as
                    // unmodifiable.
                    var color = new SolidColorBrush(Colors.Black);
                    color.Opacity = 0.5;
                    color.Freeze();
                    return color;
                }

                return Brushes.Black;
            }
        }
        public TypeViewModel PrimaryFlag
        {
            get { return primaryFlag; }
            // Only the incoming entry's Value is used; the stored field becomes the matching
            // instance from PossibleTypes, or the None entry.
            set
            {
                SetPrimaryFlag(value.Value);               
            }        
        } 
        
        public TypeViewModel AdditionalFlag
        {
            get { return additionalFlag; }
            set
            {
                SetAdditionalFlag(value.Value);    
            }
        }

        void SetAdditionalFlag(AnalyserResultType value)
        {
            // When both Secondary and Deprecated are set, the masked value matches no entry, so
            // the None entry is chosen.
            var analyserType = value & 
                (AnalyserResultType.Deprecated | AnalyserResultType.Secondary);

            additionalFlag = AdditionalFlags.FirstOrDefault(x => x.Value.Equals(analyserType)) ?? noneViewModel;
            FirePropertyChanged(() => AdditionalFlag);
            FirePropertyChanged(() => AdditionalColor);
        }

        void SetPrimaryFlag(AnalyserResultType value)
        {
            // A value carrying two severities, such as Warning | Error, matches no single entry
            // and resolves to None.
            var analyserType = value &
                (AnalyserResultType.Notification |
                AnalyserResultType.Suggestion |
                AnalyserResultType.Warning |
                AnalyserResultType.Error);

            primaryFlag = PossibleTypes.FirstOrDefault(x => x.Value.Equals(analyserType)) ?? noneViewModel;
            FirePropertyChanged(() => PrimaryFlag);
            // ResultInfo must be updated before PrimaryColor is announced, because PrimaryColor
            // reads ResultInfo.Brush.
            ResultInfo = ResultInfos.GetInfo(primaryFlag.Value);
            FirePropertyChanged(() => PrimaryColor);
        }

        /// <summary>
        /// Resets both pickers from one combined value, in the same order the constructor uses.
        /// </summary>
        internal void SetResultType(AnalyserResultType value)
        {
            SetPrimaryFlag(value);
            SetAdditionalFlag(value);
        }

		public object Test { get; set; }

		public BackgroundAnalyser Analyser { get; set; }
		public string MessageId { get; set; }

		public string DisplayName
        {
            get 
            {
                // Analyser must be set, since the name is looked up through it by MessageId.
                return Analyser.GetLocalizedName(MessageId);
            }
        }

		public AnalyserResultType ResultType
		{
			get
			{
                // Combines the two chosen entries' values with a bitwise OR.
                return PrimaryFlag.Value | AdditionalFlag.Value;
			}
		
		}
        public Visibility Visibility
        {
            get { return visibility; }
            set 
            {
                // Listeners are told only when the value actually changes.
                if (visibility == value)
                    return;
                visibility = value;
                this.FirePropertyChanged(() => this.Visibility);
            }
        }

        public ResultInfo ResultInfo { get; private set; }
	}
}
