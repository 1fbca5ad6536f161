/*
 * Wraps a Frame so that its position and rotation values can be compared and highlighted in a
 * merge view. GetDifferentProperties uses reflection to find the Highlight-marked properties,
 * reads each one from two view models and yields the names whose values differ by more than a
 * fixed tolerance. SetDiff stores a set of property names, and HasProperty then reports whether a
 * given name is in that set. Equality and hashing depend only on the wrapped Frame, so the stored
 * name set never affects them.
 */
namespace BelneVel.ToolBaseManagement.Merge.Compare
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;

    using BelneVel.Atoms.Kinematic;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.AtomsServices.ExtensionMethods.DotNet;
    using BelneVel.ToolBaseManagement.View.Controls;
    using BelneVel.ToolBaseManagement.Merge.ViewModel;

    /// <summary>
    /// Defines the <see cref="FrameViewModel" />.
    /// </summary>
    [DebuggerDisplay("{Frame}")]
    public class FrameViewModel : IPropertyHighlighter, IEquatable<FrameViewModel>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameViewModel"/> class.
        /// </summary>
        /// <param name="frame">The frame <see cref="Frame"/>.</param>
        public FrameViewModel(Frame frame)
        {
            this.Frame = frame;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Every property that carries Highlight is picked up by PropertiesToCheck and compared in
        /// GetDifferentProperties. Adding or removing the attribute therefore changes which values
        /// can be reported as different.
        /// </summary>
        [Highlight]
        public double A => Frame.A;

        [Highlight]
        public double ARad => Frame.ARad;

        [Highlight]
        public double B => Frame.B;

        [Highlight]
        public double BRad => Frame.BRad;

        [Highlight]
        public double C => Frame.C;

        [Highlight]
        public double CRad => Frame.CRad;

        public Frame Frame { get; }

        public Vector Location => Frame.Location;

        /// <summary>
        /// Stays null until SetDiff is called, and until then HasProperty returns false for every
        /// name.
        /// </summary>
        public ICollection<string> SelectedProperty { get; private set; }

        [Highlight]
        public double X => Frame.X;

        [Highlight]
        public double Y => Frame.Y;

        [Highlight]
        public double Z => Frame.Z;

        /// <summary>
        /// Runs reflection again on each access and yields the nine Highlight-marked names (A,
        /// ARad, B, BRad, C, CRad, X, Y, Z) in whatever order reflection returns them.
        /// </summary>
        private static IEnumerable<string> PropertiesToCheck
                    => typeof(FrameViewModel).GetProperties()
                           .Where(x => Attribute.IsDefined(x, typeof(HighlightAttribute))).Select(x => x.Name);
        #endregion Properties

        public static IEnumerable<string> GetDifferentProperties(FrameViewModel frameA, FrameViewModel frameB)
        {
            // The tolerance is absolute and applies to each property. An X of 10.0 against 10.0005
            // differs by 0.0005 and is not reported, while 10.0 against 10.002 differs by 0.002
            // and is. The same limit applies to both degree and radian properties.
            const double Tollerance = 0.001;
            foreach (var propertyToCheck in PropertiesToCheck)
            {
                // When either view model is null, every iteration skips, so the sequence comes
                // back empty instead of throwing.
                if (frameA == null || frameB == null)
                {
                    continue;
                }

                // Reads the named property as a double from each view model; every checked
                // property is a double getter.
                var a = frameA.GetProperty<double>(propertyToCheck);
                var b = frameB.GetProperty<double>(propertyToCheck);
                if (Math.Abs(a - b) > Tollerance)
                {
                    yield return propertyToCheck;
                }
            }
        }

        /// <summary>
        /// If either name is null, including both, the result is false; otherwise the comparison is
        /// ordinal and case-sensitive.
        /// </summary>
        public static bool IsSameName(string nameA, string nameB)
        {
            return nameA != null && nameB != null && string.Equals(nameA, nameB);
        }

        #region Override

        /// <summary>
        /// The https://msdn.microsoft.com/de-de/library/ms173147(v=vs.80).aspx for more information.
        /// </summary>
        /// <param name="obj">The obj <see cref="object"/>.</param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact runtime type, so a derived instance never equals a base instance
            // through this overload.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((FrameViewModel)obj);
        }

        /// <summary>
        /// The get hash code.
        /// </summary>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes the Frame only, which matches Equals, so view models that compare equal also
            // hash alike.
            return this.Frame.GetHashCode();
        }

        /// <summary>
        /// The equals.
        /// </summary>
        /// <param name="other">The other <see cref="FrameViewModel"/>.</param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool Equals(FrameViewModel other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Equality is delegated entirely to Frame.Equals and is independent of the 0.001
            // tolerance that GetDifferentProperties uses.
            return this.Frame.Equals(other.Frame);
        }

        #endregion Override

        /// <summary>
        /// Keeps the caller's collection reference, so later changes to that collection show up in
        /// HasProperty.
        /// </summary>
        public void SetDiff(ICollection<string> selectedProperty)
        {
            this.SelectedProperty = selectedProperty;
        }

        public bool HasProperty(string name)
        {
            return this.SelectedProperty != null && this.SelectedProperty.Contains(name);
        }
    }
}
