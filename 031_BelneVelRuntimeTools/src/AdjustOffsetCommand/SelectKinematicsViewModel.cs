/*
 * Backs the dialog for changing kinematic offsets: the constructor turns each machine into a
 * selected KinematicViewModel seeded with the offset of its first geometric state. The six numeric
 * properties hold the frame to apply. The filter command re-selects entries whose names match a
 * regular expression. The execute command writes one new frame into every selected entry and its
 * machine. Selection lives in each entry's IsActive, which both commands read or write.
 */
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using JetBrains.Annotations;

namespace BelneVel.RuntimeTools.AdjustOffsetCommand
{
    public class SelectKinematicsViewModel : NotifyPropertyChanged
    {

        /// <summary>
        /// These are passed to Frame in the order X, Y, Z, A, B, C, and each starts at 0 until the
        /// view sets it.
        /// </summary>
        private double a;
        private double b;
        private double c;
        private string filterExpression;
        private double x;
        private double y;
        private double z;

        public SelectKinematicsViewModel([NotNull] IEnumerable<IKinematicMachine> kinematicMachines)
        {
            if (kinematicMachines == null)
                throw new ArgumentNullException("kinematicMachines");

            // Select is lazy; the ObservableCollection constructor enumerates it once, so every
            // machine is mapped here. First() throws InvalidOperationException for a machine
            // without geometric states, and every entry starts selected.
            IEnumerable<KinematicViewModel> mappedMachines = kinematicMachines.Select(machine =>
                new KinematicViewModel
                {
                    Name = machine.DisplayName,
                    Offset = machine.GeometricStates.First().Offset,
                    IsActive = true,
                    KinematicMachine = machine
                });
            this.KinematicMachines = new ObservableCollection<KinematicViewModel>(mappedMachines);

            // Execute is gated by CanExecute, which needs at least one selected entry; Filter has
            // no such condition.
            this.ExecuteCommand = new RelayCommand(this.Execute, this.CanExecute);
            this.FilterCommand = new RelayCommand(this.Filter);

        }

        public double A
        {
            get { return a; }
            set
            {
                if (value.Equals(a))
                    return;
                a = value;
                FirePropertyChanged(() => A);
            }
        }

        public double B
        {
            get { return b; }
            set
            {
                if (value.Equals(b))
                    return;
                b = value;
                FirePropertyChanged(() => B);
            }
        }

        public double C
        {
            get { return c; }
            set
            {
                if (value.Equals(c))
                    return;
                c = value;
                FirePropertyChanged(() => C);
            }
        }

        public ICommand ExecuteCommand { get; }
        public RelayCommand FilterCommand { get; }

        public string FilterExpression
        {
            get { return filterExpression; }
            set
            {
                if (value == filterExpression)
                    return;
                filterExpression = value;
                FirePropertyChanged(() => FilterExpression);
            }
        }

        /// <summary>
        /// Replacing the collection raises no change notification; the commands always read
        /// whichever collection is current.
        /// </summary>
        public ObservableCollection<KinematicViewModel> KinematicMachines { get; set; }

        public double X
        {
            get { return x; }
            set
            {
                if (value.Equals(x))
                    return;
                x = value;
                FirePropertyChanged(() => X);
            }
        }

        public double Y
        {
            get { return y; }
            set
            {
                if (value.Equals(y))
                    return;
                y = value;
                FirePropertyChanged(() => Y);
            }
        }

        public double Z
        {
            get { return z; }
            set
            {
                if (value.Equals(z))
                    return;
                z = value;
                FirePropertyChanged(() => Z);
            }
        }

        private bool CanExecute(object obj)
        {
            // An empty list yields false.
            return KinematicMachines.Any(km => km.IsActive);
        }

        private void Execute(object obj)
        {
            // Where is evaluated lazily during the loop; the loop changes only offsets, so the set
            // of selected entries stays fixed.
            IEnumerable<KinematicViewModel> kinematics = KinematicMachines.Where(km => km.IsActive);

            foreach (KinematicViewModel kinematicMachine in kinematics )
            {
                // Each machine gets its own OsTrans scope; EndUpdate is reached only if both
                // assignments succeed, and the scope is disposed either way.
                using (var trans = new OsTrans(kinematicMachine.KinematicMachine))
                {
                    // The frame replaces the old offset rather than adding to it: with X = 10 and
                    // the rest 0, every selected machine ends with offset (10, 0, 0, 0, 0, 0).
                    kinematicMachine.Offset= new Frame(X,Y,Z,A,B,C);
                    // Written to the first geometric state, the same one the constructor read.
                    kinematicMachine.KinematicMachine.GeometricStates.First().Offset = kinematicMachine.Offset;
                    trans.EndUpdate();
                }
            }
        }

        private void Filter(object obj)
        {
            // Empty or whitespace text becomes ".*", which matches every name and so selects all
            // entries.
            var filterExp = string.IsNullOrWhiteSpace(FilterExpression) ? ".*" : FilterExpression;
            // The user text is used as a pattern as it stands; an invalid pattern leaves the
            // selection as it is.
            Regex regex;
            try
            {
                // The pattern is unanchored and case-insensitive, so "gun" matches a name such as
                // "ServoGun_01"; Singleline lets the dot match line breaks too.
                regex = new Regex(filterExp, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
            catch (ArgumentException)
            {
                return;
            }
            foreach (KinematicViewModel kinematic in KinematicMachines)
            {
                // Every entry is overwritten, so earlier manual selections are lost and
                // non-matching entries are deselected.
                kinematic.IsActive = regex.IsMatch(kinematic.Name);
            }
        }
    }
}
