/*
 * Wraps a static method in a DelegateReference and checks that it counts as alive and that Call
 * reaches it. The static counter is reset first because the field outlives each test instance.
 */
using System;
using BelneVel.AtomsServices.PropertiesRootNotification;
using Syritia.ObjectStore.DomainObjects;
using Xunit;

namespace AtomsServices.Tests
{
	public class DelegateReferenceTests
	{
		private static int calls;

		[Fact]
		public void StaticCallbackStaysAliveAndIsCalled()
		{
			calls = 0;
			var reference = new DelegateReference(new Action<IDomainObject, PropertyChangeType>(OnChanged));

			Assert.True(reference.IsAlive);
			reference.Call(null, PropertyChangeType.Changed);
			Assert.Equal(1, calls);
		}

		private static void OnChanged(IDomainObject changedObject, PropertyChangeType changeType)
		{
			calls++;
		}
	}
}
