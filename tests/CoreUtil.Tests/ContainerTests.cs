/*
 * Exercises the dependency-injection container: which constructor it picks, how lifetimes decide
 * when an instance is shared, how a lifetime context adds and removes registrations, and how a
 * named constructor argument is resolved. Each fact builds its own container, registers types or
 * instances, then creates or resolves objects and compares their identity.
 */
namespace CoreUtil.Tests
{
    using BelneVel.CoreUtil.DependencyInjection;
    using Xunit;

    public class ContainerTests
    {
        public interface IRepository { }

        public class Repository : IRepository { }

        /// <summary>
        /// Service has three public constructors, and only the one marked InjectionConstructor sets
        /// Repository, so a non-null Repository shows that this constructor was chosen over the
        /// parameterless and two-argument ones.
        /// </summary>
        public class Service
        {
            public Service() { }

            [InjectionConstructor]
            public Service(IRepository repository) => this.Repository = repository;

            public Service(IRepository repository, string unused) { }

            public IRepository Repository { get; }
        }

        public class Pair
        {
            /// <summary>
            /// Takes the same interface twice, so a single Create call shows whether both arguments
            /// get one shared instance.
            /// </summary>
            public Pair(IRepository first, IRepository second)
            {
                this.First = first;
                this.Second = second;
            }

            public IRepository First { get; }

            public IRepository Second { get; }
        }

        public class Named
        {
            public Named([ConstructorArgumentServiceNameInjection("special")] IRepository repository) => this.Repository = repository;

            public IRepository Repository { get; }
        }

        [Fact]
        public void ResolvesThroughInjectionConstructor()
        {
            var container = new Container();
            container.Register<IRepository, Repository>();

            var service = container.Create<Service>();

            Assert.IsType<Repository>(service.Repository);
            // IContainer resolves to the container itself without being registered.
            Assert.Same(container, container.Resolve<IContainer>());
        }

        [Fact]
        public void LifetimesDecideWhenInstancesAreShared()
        {
            var container = new Container();
            container.Register<IRepository, Repository>();
            var perRequest = container.Create<Pair>();
            // Without WithLifetime, both arguments of one Create are the same object, but a second
            // Create gets a new one, so sharing holds per request.
            Assert.Same(perRequest.First, perRequest.Second);
            Assert.NotSame(perRequest.First, container.Create<Pair>().First);

            // After registering again as Singleton, a direct Resolve and a constructor argument
            // return the same object.
            container.Register<IRepository, Repository>().WithLifetime(Lifetime.Singleton);
            Assert.Same(container.Resolve<IRepository>(), container.Create<Pair>().First);
        }

        [Fact]
        public void LifetimeContextRemovesItsRegistrations()
        {
            var container = new Container();
            var outer = new Repository();
            container.Register<IRepository>(outer);
            var inner = new Repository();
            using (var context = new LifetimeContext(container))
            {
                // While the context is alive, its registration shadows the outer instance;
                // disposing the context brings the outer instance back.
                context.Register<IRepository>(inner);
                Assert.Same(inner, container.Resolve<IRepository>());
            }

            Assert.Same(outer, container.Resolve<IRepository>());
            // A container with nothing registered returns null instead of throwing.
            Assert.Null(new Container().Resolve<IRepository>());
        }

        [Fact]
        public void NamedConstructorArgumentIsResolvedByName()
        {
            var container = new ContainerWithConstructorArgumentResolver();
            var special = new Repository();
            container.Register<IRepository, Repository>();
            container.Register<IRepository>(special).Named("special");

            // The argument marked "special" gets the named instance, while the unnamed Resolve
            // still returns the default registration.
            Assert.Same(special, container.Create<Named>().Repository);
            Assert.NotSame(special, container.Resolve<IRepository>());
        }
    }
}
