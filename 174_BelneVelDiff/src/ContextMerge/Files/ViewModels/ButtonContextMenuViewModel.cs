/*
 * View model for one checkable, command-bearing context-menu entry whose checked state is a bool
 * property on a FileMergeComparerOptions instance. CheckedProperty picks that property and
 * ComparerOptions supplies the object. Command, CommandParameter, Header and IsEnabled raise
 * change notifications through the base class. Icon, ComparerOptions and CheckedProperty do not
 * raise them.
 */
using System;
using System.Linq.Expressions;
using BelneVel.CoreUtil.Windows;
using BelneVel.Diff.ContextMerge.Files.Comparer;
using System.Windows.Input;

namespace BelneVel.Diff.ContextMerge.Files.ViewModels
{
    public class ButtonContextMenuViewModel : NotifyPropertyChanged
    {
        private ICommand command;
        private object commandParameter;
        private string header;
        private bool isEnabled;

        /// <summary>
        /// Must be a lambda whose body is a direct property access on the options. The IsChecked
        /// setter casts the body to a MemberExpression and its member to a PropertyInfo, and throws
        /// InvalidCastException otherwise.
        /// </summary>
        public Expression<Func<FileMergeComparerOptions, bool>> CheckedProperty { get; set; }

        public ICommand Command
        {
            get
            {
                return command;
            }
            set
            {
                command = value;
                FirePropertyChanged(() => Command);
            }
        }

        public object CommandParameter
        {
            get
            {
                return commandParameter;
            }
            set
            {
                commandParameter = value;
                FirePropertyChanged(() => CommandParameter);
            }
        }

        /// <summary>
        /// Must be set together with CheckedProperty before IsChecked is read or written.
        /// </summary>
        public FileMergeComparerOptions ComparerOptions { get; set; }

        public string Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
                FirePropertyChanged(() => Header);
            }
        }

        public object Icon { get; set; }

        public bool IsChecked
        {
            get
            {
                // Compiles the expression on every read and evaluates it against the current
                // ComparerOptions, so the value always reflects the options object itself.
                return CheckedProperty.Compile().Invoke(ComparerOptions);
            }
            set
            {
                ((System.Reflection.PropertyInfo) ((MemberExpression) CheckedProperty.Body).Member).SetValue(
                    ComparerOptions,
                    value,
                    null);
                // Raised after the property is written through reflection. A binding that re-reads
                // IsChecked then gets the stored value.
                FirePropertyChanged(
                    () => IsChecked);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
                FirePropertyChanged(() => IsEnabled);
            }
        }
    }
}
