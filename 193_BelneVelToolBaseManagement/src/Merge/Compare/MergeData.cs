/*
 * Generic base for one compared entry: it holds a source value, a target value, and flags for
 * enabled, equal and merge action. Each setter returns early when the value is unchanged;
 * otherwise it stores the value and raises a property-change notification, so bound views update
 * only on real changes.
 */
namespace BelneVel.ToolBaseManagement.Merge.Compare
{
    using BelneVel.CoreUtil.Windows;
    using BelneVel.Merge;

    internal abstract class MergeData<T> : NotifyPropertyChanged
    {
        private bool isEnabled;

        private bool isEqual;

        private MergeAction mergeAction;

        /// <summary>
        /// Source and Target setters compare with static object.Equals, which calls the type's own
        /// Equals override. For ToolBaseMergeElement, a new instance that is equal by name, frame,
        /// index, parent and type is therefore not stored and raises no notification.
        /// </summary>
        private T source;

        private T target;

        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }

            set
            {
                if (value == this.isEnabled)
                {
                    return;
                }

                this.isEnabled = value;
                this.FirePropertyChanged(() => this.IsEnabled);
            }
        }

        public bool IsEqual
        {
            get
            {
                return this.isEqual;
            }

            set
            {
                if (value == this.isEqual)
                {
                    return;
                }

                this.isEqual = value;
                this.FirePropertyChanged(() => this.IsEqual);
            }
        }

        public MergeAction MergeAction
        {
            get
            {
                return this.mergeAction;
            }

            set
            {
                if (value == this.mergeAction)
                {
                    return;
					}

                this.mergeAction = value;
                this.FirePropertyChanged(() => this.MergeAction);
            }
        }

        public T Source
        {
            get
            {
                return this.source;
            }

            set
            {
                if (Equals(value, this.source))
                {
                    return;
					}

                this.source = value;
                this.FirePropertyChanged(() => this.Source);
            }
        }

        public T Target
        {
            get
            {
                return this.target;
            }

            set
            {
                if (Equals(value, this.target))
                {
                    return;
					}

                this.target = value;
                this.FirePropertyChanged(() => this.Target);
            }
        }

        /// <summary>
        /// Target is printed first, as "[target] - [source]"; a null side prints as empty brackets.
        /// </summary>
        public override string ToString()
        {
            return $"[{this.Target}] - [{this.Source}]";
        }
    }
}
