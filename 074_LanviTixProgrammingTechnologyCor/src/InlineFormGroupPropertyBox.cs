/*
 * Exposes one command parameter as property descriptors: an optional "GroupEnabled" checkbox, then
 * the properties of the parameter's current value. The checkbox reads true whenever the
 * parameter's value is non-null, and setting it replaces that value with a new instance or null.
 * Changes to the checkbox, the parameter or the group's parameter list raise
 * PropertyCollectionChanged so consumers call GetProperties again. The constructor's event
 * subscriptions last until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using LanviTix.Properties;
using LanviTix.Programming.TechnologyCore.Statements;
using Landalia.TechnologyCore;
using ParameterAttributes = Landalia.TechnologyCore.ParameterAttributes;

namespace LanviTix.Programming.TechnologyCore
{
    [ DebuggerDisplay( "InlineFormGroupPropertyBox : {GroupParameter.Name}" ) ]
    public class InlineFormGroupPropertyBox : IPropertyBox
    {
        /// <summary>
        /// Its getter derives state from GroupParameter.Value, so it holds no separate flag that
        /// could drift.
        /// </summary>
        private readonly PropertyDescriptor<bool> groupEnabled;
        private bool disposed;


        public InlineFormGroupPropertyBox( ICommandParameter groupParameter )
        {
            GroupParameter = groupParameter ?? throw new ArgumentNullException( nameof( groupParameter ) );

            GroupParameter.ParameterChanged += OnGroupParameterChanged;

            if( GroupParameter is ICommandParameterGroup commandParameterGroup )
            {
                commandParameterGroup.ParameterAdded += OnParameterAmountChanged;
                commandParameterGroup.ParameterRemoved += OnParameterAmountChanged;
            }

            groupEnabled = PropertySetup.For( "GroupEnabled", () => GroupParameter.Value != null, SetValue ).WithDisplayName( groupParameter.GetDisplayName() ).OnPropertyValueChanged( OnEnabledChanged );
        }

        private void OnParameterAmountChanged( object sender, ParameterEventArgs e )
        {
            // Skips events raised for any container other than the group's current value, such as
            // a replaced one.
            if( GroupParameter.Value != e.Container )
                return;
            // Another box may already have handled this event; marking it handled afterwards keeps
            // later handlers from raising a second notification.
            if( e.Handled )
                return;

            PropertyCollectionChanged?.Invoke( this, EventArgs.Empty );

            e.Handled = true;
        }

        public event EventHandler PropertyCollectionChanged;

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            if( !GroupParameter.IsVisible() )
                yield break;

            var displayBehaviour = GroupParameter.GetGroupDisplayBehaviour();
            // The checkbox is listed only in AlwaysShowContents mode; the other modes hide it.
            if( displayBehaviour.DisplayMode == ParameterAttributes.DisplayModes.AlwaysShowContents )
            {
                yield return groupEnabled;
            }

            // AlwaysExpanded shows contents even when disabled, but a null value is not an
            // IParameterContainer, so ResolveProperties yields nothing.
            if( groupEnabled.Value || displayBehaviour.DisplayMode == ParameterAttributes.DisplayModes.AlwaysExpanded )
            {
                foreach( var property in ResolveProperties() )
                {
                    yield return property;
                }
            }
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        public bool Enabled => groupEnabled.Value;

        public ICommandParameter GroupParameter { get; }

        protected virtual void Dispose( bool disposing )
        {
            if( !disposed )
            {
                if( disposing )
                {
                    GroupParameter.ParameterChanged -= OnGroupParameterChanged;

                    if( GroupParameter is ICommandParameterGroup commandParameterGroup )
                    {
                        commandParameterGroup.ParameterAdded -= OnParameterAmountChanged;
                        commandParameterGroup.ParameterRemoved -= OnParameterAmountChanged;
                    }
                }
            }
            // Set whether or not disposing is true, so unsubscription runs at most once.
            disposed = true;
        }

        private void OnEnabledChanged()
        {
            PropertyCollectionChanged?.Invoke( this, EventArgs.Empty );
        }

        /// <summary>
        /// Follows the same container check and Handled protocol as OnParameterAmountChanged.
        /// </summary>
        private void OnGroupParameterChanged( object sender, ParameterChangedEventArgs e )
        {
            if( GroupParameter.Value != e.Container )
                return;

            if( e.Handled )
                return;

            PropertyCollectionChanged?.Invoke( this, EventArgs.Empty );

            e.Handled = true;
        }

        private IEnumerable<IPropertyDescriptor> ResolveProperties()
        {
            if( GroupParameter.Value is IParameterContainer commandParameterContainer )
            {
                foreach( var property in PropertiesResolverLogic.ResolveProperties( commandParameterContainer.Parameters ) )
                {
                    yield return property;
                }
            }
        }

        private void SetValue( bool enabled )
        {
            // The old value is disposed before it is replaced, whether the group is being enabled
            // or disabled.
            if( GroupParameter.Value is IDisposable disposable )
                disposable.Dispose();

            // This needs a public parameterless constructor on GroupParameter.Type, and values
            // that implement IValueInitializationRequired are initialized before use.
            var v = Activator.CreateInstance( GroupParameter.Type );
            if( v is IValueInitializationRequired initNeeded )
                initNeeded.Initialize();

            // Assigning null turns the Enabled getter false, because it reads Value != null.
            GroupParameter.Value = enabled ? v : null;
        }
    }
}
