/*
 * Shows the attached grid only while the bound application is initialized and its simulation is
 * running, and collapses it otherwise. The behavior subscribes to the simulation's start, reset
 * and stop events on whichever application is bound. Each of those events, and also attaching and
 * rebinding, recomputes the grid's visibility. The application that received the handlers is kept
 * in a field, so the handlers can be removed from that same instance when the binding changes or
 * the behavior detaches.
 */
using Syritia;
using TelveVo.Create3D;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Properties.Behaviors
{
	/// <summary>
	/// Behavior for enabling visibility of given grid based on associated simulation state.
	/// </summary>
	internal class SimulationStateBasedBehavior : Behavior<System.Windows.Controls.Grid>
	{
		public static readonly DependencyProperty ApplicationProperty = DependencyProperty.Register(
			nameof(Application), typeof(IApplication), typeof(SimulationStateBasedBehavior), new PropertyMetadata(null, OnApplicationChanged));

		public IApplication Application
		{
			get => (IApplication) GetValue(ApplicationProperty);
			set => SetValue(ApplicationProperty, value);
		}

		/// <summary>
		/// Unregistering first keeps the handlers from being added twice when Application was set,
		/// and so already registered, before the behavior was attached.
		/// </summary>
		protected override void OnAttached()
		{
			UnregisterApplication();
			RegisterApplication();
			UpdateEditingState();
		}

		protected override void OnDetaching()
		{
			UnregisterApplication();
			// Detaching collapses the grid rather than leaving it in whatever state it was last
			// given.
			if(AssociatedObject != null) AssociatedObject.Visibility = Visibility.Collapsed;
		}

		private static void OnApplicationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Rebinding unsubscribes from the previous application and subscribes to the new one,
			// even before the behavior is attached.
			SimulationStateBasedBehavior control = (SimulationStateBasedBehavior) d;
			control.UpdateApplication();
		}

		private void UpdateApplication()
		{
			UnregisterApplication();
			RegisterApplication();
			UpdateEditingState();
		}

		private void RegisterApplication()
		{
			if(Application == null) return;
			// Kept apart from Application because once the property has changed, only this field
			// still points at the old instance whose events must be unsubscribed.
			registeredApplication = Application;

			registeredApplication.Simulation.SimulationStarted += Simulation_SimulationStarted;
			registeredApplication.Simulation.SimulationReset += Simulation_SimulationReset;
			registeredApplication.Simulation.SimulationStopped += Simulation_SimulationStopped;
		}

		private void UnregisterApplication()
		{
			if(registeredApplication == null) return;
			registeredApplication.Simulation.SimulationStarted -= Simulation_SimulationStarted;
			registeredApplication.Simulation.SimulationReset -= Simulation_SimulationReset;
			registeredApplication.Simulation.SimulationStopped -= Simulation_SimulationStopped;
			registeredApplication = null;
		}

		private void Simulation_SimulationStopped(object sender, EventArgs e)
		{
			UpdateEditingState();
		}

		private void Simulation_SimulationReset(object sender, EventArgs e)
		{
			UpdateEditingState();
		}

		private void Simulation_SimulationStarted(object sender, EventArgs e)
		{
			UpdateEditingState();
		}

		private void UpdateEditingState()
		{
			if(AssociatedObject == null) return;

			// An initialized application whose simulation is stopped or reset hides the grid, and
			// so does a missing or uninitialized application.
			var enable = registeredApplication != null 
						&& registeredApplication.Initialized 
						&& registeredApplication.Simulation.IsRunning;

			AssociatedObject.Visibility = enable ? Visibility.Visible : Visibility.Collapsed;
		}

		private IApplication registeredApplication;
	}
}
