/*
 * Base class for the Profinet features. ResolveDependencies gets the FDT container and follows its
 * project load, change and close events. On each of these it points ProfinetCommunicationDtm at
 * the first project child whose wrapped object is a Profinet communication DTM. When that
 * reference changes, the subclass hooks its own events on the new DTM and the in-use notification
 * fires. IsInUse is null while no such DTM is known; otherwise it is whatever the subclass
 * reports.
 */
using System;
using BelneVel.AtomsServices.FeatureAccess;
using Syritia.Fdt.Container;
using BelneVel.Dtms.Profinet.Interfaces;
using System.Linq;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Profinet.LimitedAccessFeatures
{
	[Serializable]
	public abstract class ProfinetFeature : LimitedAccessFeature
	{
		private ISyritiaFdtContainer fdtContainer;
		private IProfinetCommunicationDtm profinetCommunicationDtm;
		public override bool? IsInUse
		{
			get
			{
				if (ProfinetCommunicationDtm != null)
				{
					return FeatureIsInUse();
				}

				return null;
			}
		}

		protected IProfinetCommunicationDtm ProfinetCommunicationDtm
		{
			get
			{
				return profinetCommunicationDtm;
			}
			private set
			{
				// Setting the same DTM again does nothing, so its events are not subscribed a
				// second time and no change is raised.
				if (ReferenceEquals(profinetCommunicationDtm, value))
				{
					return;
				}

				if (value != null)
				{
					SubscribeToCommunicationDtmEvents(value);
				}

				// The field is stored before notifying, so handlers that read IsInUse already see
				// the new DTM.
				profinetCommunicationDtm = value;
				OnIsInUseChanged();
			}
		}

        public override void Dispose()
        {
			if (fdtContainer != null)
			{
				UnsubscribeFromFdtContainerEvents();
			}
        }

        public override void ResolveDependencies(IServiceProvider serviceProvider)
		{
			//Bereitstellung des FDT Containers
			fdtContainer = serviceProvider.GetService(typeof(ISyritiaFdtContainer)) as ISyritiaFdtContainer;

			if (fdtContainer == null)
			{
				return;
			}

			// Dynamische Anbindung von DTMs am Container
			SubscribeToFdtContainerEvents();
			
			// Runs the project lookup once right away, so a project that was open before the
			// subscription is still picked up.
			OnFdtContainerProjectChanged(fdtContainer, null);
		}

		private void OnFdtContainerProjectChanged(object sender, ProjectChangedEventArgs eventArgs)
		{
			var project = fdtContainer.Project;
			// With no project, or no child of the right type, this sets null, which makes IsInUse
			// return null.
			ProfinetCommunicationDtm = project?.Children.Select<IProjectNode, object>(c => c.EncapsulatedObject).OfType<IProfinetCommunicationDtm>().FirstOrDefault();
		}

		private void OnFdtContainerProjectClosed(object sender, ProjectClosedEventArgs projectClosedEventArgs)
		{
			ProfinetCommunicationDtm = null;
		}

		private void OnFdtContainerProjectLoaded(object sender, ProjectLoadedEventArgs projectLoadedEventArgs)
		{
            OnFdtContainerProjectChanged(sender, null);
		}

		private void SubscribeToFdtContainerEvents()
		{
			fdtContainer.ProjectLoaded += OnFdtContainerProjectLoaded;
			fdtContainer.ProjectClosed += OnFdtContainerProjectClosed;
			fdtContainer.ProjectChanged += OnFdtContainerProjectChanged;
		}

		private void UnsubscribeFromFdtContainerEvents()
		{
			fdtContainer.ProjectLoaded -= OnFdtContainerProjectLoaded;
			fdtContainer.ProjectClosed -= OnFdtContainerProjectClosed;
			fdtContainer.ProjectChanged -= OnFdtContainerProjectChanged;
		}

		protected abstract bool? FeatureIsInUse();
		protected abstract void SubscribeToCommunicationDtmEvents(IProfinetCommunicationDtm profinetCommunicationDtm);
	}
}
