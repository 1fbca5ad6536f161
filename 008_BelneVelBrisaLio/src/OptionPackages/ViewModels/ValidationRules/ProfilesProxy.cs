using System;
using System.ComponentModel;
using System.Windows;
using BelneVel.BrisaLio.OptionPackages.ViewModels;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels.ValidationRules
{
    /// <summary>
    /// Class proxy for passing data to validation rules
    /// </summary>
    public class ProfilesProxy : Freezable
    {
        /// <summary>
        /// Two-way binding is the default for Profiles, so a plain binding in XAML also writes
        /// changes back to its source.
        /// </summary>
        public static readonly DependencyProperty ProfilesProperty =
            DependencyProperty.Register("Profiles", typeof(BindingList<ProfileData>), typeof(ProfilesProxy),
            new FrameworkPropertyMetadata { DefaultValue = null, BindsTwoWayByDefault = true }
            );

        /// <summary>
        /// InitialValue uses plain metadata, so its bindings use the default one-way mode.
        /// </summary>
        public static readonly DependencyProperty InitialValueProperty =
            DependencyProperty.Register("InitialValue", typeof(String), typeof(ProfilesProxy),
                                        new PropertyMetadata { DefaultValue = null }
            );

        /// <summary>
        /// Deriving from Freezable lets this proxy be declared as a XAML resource and still receive
        /// bindings, so validation rules can read the profile list and initial name from it.
        /// </summary>
        public String InitialValue
        {
            get { return (String)GetValue(InitialValueProperty); }
            set { SetValue(InitialValueProperty, value); }
        }

        public BindingList<ProfileData> Profiles
        {
            // The "as" cast returns null when no list is set or the value is not a BindingList of
            // ProfileData.
            get { return GetValue(ProfilesProperty) as BindingList<ProfileData>; }
            set { SetValue(ProfilesProperty, value); }
        }


        /// <summary>
        /// Freezable calls this to create the new instance when the proxy is cloned or frozen
        /// copies are made.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new ProfilesProxy();
        }
    }
}
