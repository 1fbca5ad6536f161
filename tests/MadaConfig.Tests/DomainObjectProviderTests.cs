using System;
using BelneVel.Atoms;
using BelneVel.MadaConfiguration.MeasurementDataAccessor;
using Moq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Xunit;

namespace MadaConfig.Tests
{
    public class DomainObjectProviderTests
    {
        /// <summary>
        /// An id that the lookup relative to the cell rejects but the lookup by the id alone resolves: the provider
        /// hands out that object, and so says it exists.
        /// </summary>
        [Fact]
        public void ObjectFoundByTheIdAloneExists()
        {
            var cell = Mock.Of<ICell>();
            var drive = Mock.Of<INamedDomainObject>();
            var manager = new Mock<IDomainObjectManager>();
            manager.Setup(m => m.GetDomainObject(cell, "Drive1")).Throws(new ArgumentException("Not below the cell."));
            manager.Setup(m => m.GetDomainObject("Drive1")).Returns(drive);
            var provider = new DomainObjectProvider(Mock.Of<IObjectStore>(s => s.DomainObjectManager == manager.Object), cell);

            Assert.Same(drive, provider.GetDomainObjectById<INamedDomainObject>("Drive1"));
            Assert.True(provider.DomainObjectExists("Drive1"));
        }
    }
}
