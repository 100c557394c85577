/*
 * Registering and resolving through the registers that ContainerRegisterFactory creates.
 */
using Lantenix.Common.Ioc.CoreServices;
using Lantenix.Common.Ioc.Tests.Samples;
using Microsoft.Extensions.DependencyInjection;

namespace Lantenix.Common.Ioc.Tests;

public class RegistrationTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts on an empty collection,
    /// which the descriptor count below relies on.
    /// </summary>
    private readonly ServiceCollection _services = new();

    /// <summary>
    /// Registers made here write into _services and log to a RecordingLog that no test reads.
    /// </summary>
    private IRegister CreateRegister() =>
        ContainerRegisterFactory.Create(_services, new RecordingLog()).CreateScoped("test");

    [Fact]
    public void CreateGivesFreshRegistersOverOneCollection()
    {
        // Both registers come from one factory over _services, so a registration made through the
        // first is visible to the second.
        IRegisterFactory factory = ContainerRegisterFactory.Create(_services, new RecordingLog());
        var first = factory.Create("first");
        var second = factory.CreateScoped("second");

        first.Register<Order>().AsRoot();

        Assert.IsType<ContainerRegister>(first);
        Assert.IsType<ContainerRegister>(second);
        Assert.NotSame(first, second);
        Assert.True(second.IsRegistered(typeof(Order)));
    }

    [Fact]
    public void RedirectsTypedAndTypelessServices()
    {
        var register = CreateRegister();
        register.Register<IClock>().RedirectTo<Clock>();
        // Open generic definitions go through the typeless token, and a Get of IRepo<Order> is
        // then closed from IRepo<> to Repo<Order>.
        register.Register().Redirect(typeof(IRepo<>)).To(typeof(Repo<>));

        var container = register.Verify();

        Assert.IsType<Clock>(container.Get<IClock>());
        Assert.IsType<Repo<Order>>(container.Get(typeof(IRepo<Order>)));
        Assert.True(register.IsRegistered(typeof(IRepo<>)));
        // IsRegistered matches the exact service type: the definition counts and the closed type
        // does not, though Get resolves it.
        Assert.False(register.IsRegistered(typeof(IRepo<Order>)));
    }

    [Fact]
    public void AsRootRegistersTheClassAsItselfButNotInObjectScope()
    {
        var register = CreateRegister();
        register.Register<Order>().AsRoot();
        register.Register().Redirect(typeof(Shape)).AsRoot();

        // AsRoot within an ObjectScope throws InvalidOperationException and adds no descriptor,
        // which is why the count stays at two.
        Assert.Throws<InvalidOperationException>(() =>
            register.WithinScope(new ObjectScope()).Register<Clock>().AsRoot());

        var container = register.Verify();
        Assert.IsType<Order>(container.Get<Order>());
        Assert.IsType<Shape>(container.Get<Shape>());
        Assert.Equal(2, _services.Count);
    }

    [Fact]
    public void ScopesSetHowLongAnObjectLives()
    {
        var register = CreateRegister();
        var objectScope = new ObjectScope();
        register.WithinScope(new TransientScope()).Register<Order>().AsRoot();
        register.WithinScope(new SingletonScope()).Register<Shape>().AsRoot();
        // Two services in one ObjectScope each keep their own object, since ObjectScope keys them
        // by the created type, Repo<Order> and Clock.
        register.WithinScope(objectScope).Register<IRepo<Order>>().RedirectTo<Repo<Order>>();
        register.WithinScope(objectScope).Register<IClock>().WithStrategy(_ => new Clock());
        register.WithinScope(new ObjectScope()).Register<IRepo<Shape>>().RedirectTo<Repo<Shape>>();

        var container = register.Verify();

        // TransientScope gives a new Order on each Get; every other scope here gives the same
        // object twice.
        Assert.NotSame(container.Get<Order>(), container.Get<Order>());
        Assert.Same(container.Get<Shape>(), container.Get<Shape>());
        Assert.Same(container.Get<IRepo<Order>>(), container.Get<IRepo<Order>>());
        Assert.Same(container.Get<IClock>(), container.Get<IClock>());
        Assert.Same(container.Get<IRepo<Shape>>(), container.Get<IRepo<Shape>>());
    }

    [Fact]
    public void StrategiesBuildTheServiceAndCollectionsKeepEveryOne()
    {
        var register = CreateRegister();
        var order = new Order();
        // The collection keeps the order of the strategies: a Shape from first, then a Circle from
        // last.
        Func<IIocContainer, Shape> first = _ => new Shape(), last = _ => new Circle();
        register.Register<Order>().WithStrategy(_ => order);
        register.Register().Redirect(typeof(IRepo<Order>))
            .WithStrategy(typeof(Repo<Order>), (_, type) => Activator.CreateInstance(type)!);
        register.Register<Shape>().RedirectToACollection(first, last);
        register.Register().Redirect(typeof(IClock)).ToACollection(_ => new Clock(), _ => new Clock());

        var container = register.Verify();

        Assert.Same(order, container.Get<Order>());
        Assert.IsType<Repo<Order>>(container.Get<IRepo<Order>>());
        Assert.Collection(container.Get<IEnumerable<Shape>>(),
            shape => Assert.IsType<Shape>(shape),
            shape => Assert.IsType<Circle>(shape));
        // Get of a single Shape returns the object of the last registered strategy, a Circle,
        // while IEnumerable<Shape> holds both.
        Assert.IsType<Circle>(container.Get<Shape>());
        Assert.Equal(2, container.Get<IEnumerable<IClock>>().Count());
    }

    [Fact]
    public void GetOfAServiceThatIsMissingOrCannotBeBuiltNamesIt()
    {
        var register = CreateRegister();
        // Widget needs an IClock and this register has no resolvers, so Verify returns but Get
        // cannot build Widget.
        register.Register<Widget>().AsRoot();
        var container = register.Verify();

        var missing = Assert.Throws<UnresolvedTypeException>(() => container.Get<IRepo<Order>>());
        // Get(Type) fails the same way and names Widget itself rather than its missing IClock.
        var unbuildable = Assert.Throws<UnresolvedTypeException>(() => container.Get(typeof(Widget)));

        Assert.Equal(typeof(IRepo<Order>), missing.UnresolvedType);
        // The message spells the generic argument out, IRepo<Order> rather than IRepo`1.
        Assert.Contains("IRepo<Order>", missing.Message);
        Assert.Equal(typeof(Widget), unbuildable.UnresolvedType);
    }

    [Fact]
    public void OlderPartialTokenGoesThroughTheScopeWhateverItIs()
    {
        // The cast to ContainerRegister lets the test build ScopedPartialTokenV1 over this
        // register directly.
        var register = (ContainerRegister)CreateRegister();
        // Each token is bound to this register and ServiceProviderAdapter.Create, with the scope
        // and service type it is given.
        ScopedPartialTokenV1 Token(IScope scope, Type type) =>
            new(register, ServiceProviderAdapter.Create, scope, type);
        Token(new SingletonScope(), typeof(IRepo<Order>)).To(typeof(Repo<Order>));
        Token(new SingletonScope(), typeof(Order)).WithStrategy(_ => new Order());
        Token(new TransientScope(), typeof(Shape)).WithStrategy(typeof(Shape), (_, type) => Activator.CreateInstance(type)!);
        Token(new TransientScope(), typeof(IClock)).ToACollection(_ => new Clock(), _ => new Clock());
        Token(new TransientScope(), typeof(Clock)).AsRoot();

        // AsRoot in a SingletonScope throws, while the TransientScope AsRoot for Clock above went
        // through.
        Assert.Throws<InvalidOperationException>(() => Token(new SingletonScope(), typeof(Circle)).AsRoot());

        var container = register.Verify();
        Assert.Same(container.Get<IRepo<Order>>(), container.Get<IRepo<Order>>());
        Assert.Same(container.Get<Order>(), container.Get<Order>());
        Assert.NotSame(container.Get<Shape>(), container.Get<Shape>());
        Assert.Equal(2, container.Get<IEnumerable<IClock>>().Count());
        Assert.IsType<Clock>(container.Get<Clock>());
    }
}
