/*
 * Holds a six-component frame (X, Y, Z, A, B, C) as separate bindable doubles and builds a new
 * Frame value from them on every read of Frame. Assigning Frame writes each component through its
 * own setter, so only changed components raise notices, and then always raises a notice for Frame
 * itself. Clipboard commands copy the current frame out and paste one in. Paste is disabled when
 * IsPasteOperationProhibited is set or the clipboard holds no frame data. Field text validation
 * and IsValid both go to one ValidationManager built with Min 1 and Max 24.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.MadaConfiguration.Helpers;

namespace BelneVel.ToolBaseManagement.ViewModel
{
    public class FrameViewModel : NotifyPropertyChanged
    {
        private readonly ValidationManager validationManager = new ValidationManager {Min = 1, Max = 24};

        private double a;
        private double b;
        private double c;
        private ICommand copyToClipboard;
        private bool isReadOnly;
        private ICommand pasteFromClipBoard;
        private double x;
        private double y;
        private double z;

        public FrameViewModel()
        {
        }

        /// <summary>
        /// Like the other component setters, this skips the notice only on exact double equality,
        /// so 0.1 + 0.2 against a stored 0.3 still counts as a change.
        /// </summary>
        public double A
        {
            get { return a; }
            set
            {
                if (a == value)
                {
                    return;
                }

                a = value;
                FirePropertyChanged(() => A);
            }
        }

        public double B
        {
            get { return b; }
            set
            {
                if (b == value)
                {
                    return;
                }

                b = value;
                FirePropertyChanged(() => B);
            }
        }

        public double C
        {
            get { return c; }
            set
            {
                if (c == value)
                {
                    return;
                }

                c = value;
                FirePropertyChanged(() => C);
            }
        }

        public ICommand CopyToClipboard
        {
            get
            {
                // Frame is read when the command runs, not when it is created, so the copy holds
                // the component values current at that moment.
                return copyToClipboard ?? (copyToClipboard = new RelayCommand(
                    obj => ClipboardHelper.CopyFrameDataToClipboard(Frame)));
            }
        }

        /// <summary>
        /// Each get returns a fresh Frame, so changing the returned value does not change this view
        /// model.
        /// </summary>
        public Atoms.Kinematic.Frame Frame
        {
            get { return new Atoms.Kinematic.Frame(X, Y, Z, A, B, C); }
            set
            {
                X = value.X;
                Y = value.Y;
                Z = value.Z;

                A = value.A;
                B = value.B;
                C = value.C;
                // Raised even when no component changed, so bindings to Frame refresh on every
                // assignment.
                FirePropertyChanged(() => Frame);
            }
        }

        /// <summary>
        /// A plain auto-property with no change notice. It is read by the paste command's
        /// can-execute check.
        /// </summary>
        public bool IsPasteOperationProhibited { get; set; }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                if (isReadOnly == value)
                {
                    return;
                }

                isReadOnly = value;
                FirePropertyChanged(() => IsReadOnly);
            }
        }

        /// <summary>
        /// Has no change notice of its own; bindings see a new value only when they read it again.
        /// </summary>
        public bool IsValid
        {
            get { return validationManager.IsValid; }
        }

        public ICommand PasteFromClipBoard
        {
            get
            {
                return pasteFromClipBoard ?? (pasteFromClipBoard = new RelayCommand(
                    FillFrameDataFromClipboard, CanFillFrameDataFromClipboard));
            }
        }

        public double X
        {
            get { return x; }
            set
            {
                if (x == value)
                {
                    return;
                }

                x = value;
                FirePropertyChanged(() => X);
            }
        }

        public double Y
        {
            get { return y; }
            set
            {
                if (y == value)
                {
                    return;
                }

                y = value;
                FirePropertyChanged(() => Y);
            }
        }

        public double Z
        {
            get { return z; }
            set
            {
                if (z == value)
                {
                    return;
                }

                z = value;
                FirePropertyChanged(() => Z);
            }
        }

        /// <summary>
        /// Passes the raw text and property name to the validation manager and returns its result
        /// unchanged.
        /// </summary>
        public String DoubleValidate(String text, String propertyName)
        {
            return validationManager.DoubleValidate(text, propertyName);
        }

        private bool CanFillFrameDataFromClipboard(object obj)
        {
            return !IsPasteOperationProhibited && ClipboardHelper.ClipboardContainsFrameData();
        }

        /// <summary>
        /// Does nothing when the clipboard yields no frame. Otherwise the Frame setter updates all
        /// six components.
        /// </summary>
        private void FillFrameDataFromClipboard(object obj)
        {
            var frame = ClipboardHelper.GetFrameDataFromClipboard();

            if (frame.HasValue)
            {
                Frame = frame.Value;
            }
        }
    }
}
