/*
 * Verify filling in missing dependencies through the resolvers and type filter of the factory.
 */
using Lantenix.Common.Ioc.CoreServices;
using Lantenix.Common.Ioc.Tests.Samples;
using Microsoft.Extensions.DependencyInjection;

namespace Lantenix.Common.Ioc.Tests;

public class VerifyTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so _services and _log start empty each time.
    /// </summary>
    private readonly ServiceCollection _services = new();
    private readonly RecordingLog _log = new();

    /// <summary>
    /// Each call makes a new factory over the same _services and _log, so registers from different
    /// factories share one collection.
    /// </summary>
    private ContainerRegisterFactory CreateFactory() => ContainerRegisterFactory.Create(_services, _log);

    /// <summary>
    /// Verify's automatic registrations are expected as transient descriptors from service to
    /// implementation, and this finds one.
    /// </summary>
    private bool HasTransient(Type service, Type implementation) =>
        _services.Any(descriptor => descriptor.ServiceType == service &&
                                    descriptor.ImplementationType == implementation &&
                                    descriptor.Lifetime == ServiceLifetime.Transient);

    [Fact]
    public void RegistersMissingDependenciesDownTheChainAndLogsThem()
    {
        // IClock has one implementation, Clock, so the first resolver answers it; Shape has two,
        // Shape and Circle, so only the concrete-class resolver registers Shape as itself.
        var register = CreateFactory()
            .WithAutomaticRegistrationIfOneImplementationForInterface()
            .WithAutomaticRegistrationOfConcreteClass()
            .CreateScoped("verify");
        register.Register<Drawing>().AsRoot();
        register.Register<Reception>().AsRoot();

        var container = register.Verify();
        var drawing = container.Get<Drawing>();

        Assert.IsType<Clock>(drawing.Widget.Clock);
        // Greeter's own IFormatter is found through IGreeter, though the filter keeps Greeter out.
        Assert.IsType<MyApp.Formatter>(Assert.IsType<MyApp.Greeter>(container.Get<Reception>().Greeter).Formatter);
        Assert.True(HasTransient(typeof(IClock), typeof(Clock)));
        Assert.True(HasTransient(typeof(Shape), typeof(Shape)));
        // Each automatic registration logs one Information line that names the service and the
        // implementation.
        Assert.Contains("Information Missing dependency to IClock detected, automatically registring Clock", _log.Lines);
        Assert.Contains("Information Missing dependency to Shape detected, automatically registring Shape", _log.Lines);
    }

    [Fact]
    public async Task FindsADependencyThatOnlyAStrategyAsksFor()
    {
        // Only the single-implementation resolver is on, which is enough for IClock.
        var register = CreateFactory().WithAutomaticRegistrationIfOneImplementationForInterface().CreateScoped("strategy");
        register.Register<Widget>().WithStrategy(container => new Widget(container.Get<IClock>()));
        // The null from this strategy does not stop Verify from returning; a Get of Order then
        // throws and names Order.
        register.Register<Order>().WithStrategy(_ => null!);

        // Before a type already checked was left out, a strategy returning null kept Verify going.
        var container = await Task.Run(register.Verify).WaitAsync(TimeSpan.FromSeconds(30));

        Assert.IsType<Clock>(container.Get<Widget>().Clock);
        Assert.Equal(typeof(Order), Assert.Throws<UnresolvedTypeException>(() => container.Get<Order>()).UnresolvedType);
    }

    [Fact]
    public void LeavesClosedGenericsOfRegisteredDefinitionsAndCollectionsToTheContainer()
    {
        var register = CreateFactory().WithAutomaticRegistrationIfOneImplementationForInterface().CreateScoped("left");
        // Catalog needs IRepo<Order>, closed from this definition, and IEnumerable<Shape>, which
        // resolves empty because no Shape is registered.
        register.Register().Redirect(typeof(IRepo<>)).To(typeof(Repo<>));
        register.Register<Catalog>().AsRoot();

        var catalog = register.Verify().Get<Catalog>();

        Assert.IsType<Repo<Order>>(catalog.Orders);
        Assert.Empty(catalog.Shapes);
    }

    [Fact]
    public async Task TypeFilterKeepsOutOtherNamespacesUntilForTheseTypesReplacesIt()
    {
        var factory = CreateFactory().WithAutomaticRegistrationIfOneImplementationForInterface();
        // Created before ForTheseTypes, this register keeps the default filter, which leaves MyApp
        // types out, so Greeter's IFormatter stays missing and Get of IGreeter throws.
        var before = factory.CreateScoped("before");
        before.Register<MyApp.IGreeter>().RedirectTo<MyApp.Greeter>();
        // ForTheseTypes gives a factory whose filter lets MyApp in; its register shares _services
        // and so sees the IGreeter redirect made through before.
        var after = factory.ForTheseTypes(type => type.Namespace == "MyApp").CreateScoped("after");

        // Before the filter applied to UnresolvableTypes too, this Verify never returned.
        var container = await Task.Run(before.Verify).WaitAsync(TimeSpan.FromSeconds(30));
        var unresolved = Assert.Throws<UnresolvedTypeException>(() => container.Get<MyApp.IGreeter>());
        Assert.Equal(typeof(MyApp.IGreeter), unresolved.UnresolvedType);

        var greeter = Assert.IsType<MyApp.Greeter>(after.Verify().Get<MyApp.IGreeter>());
        Assert.IsType<MyApp.Formatter>(greeter.Formatter);
    }

    [Fact]
    public void WithoutResolversLeavesTheCollectionAndWithoutAnAnswerThrows()
    {
        // With no resolvers Verify adds nothing, leaving only Widget's descriptor, and logs a
        // Debug line.
        var unresolved = CreateFactory().CreateScoped("none");
        unresolved.Register<Widget>().AsRoot();
        unresolved.Verify();

        Assert.Single(_services);
        Assert.Contains(_log.Lines, line => line.StartsWith("Debug No resolvers"));

        // Drawing's Shape has two implementations, so the one resolver has no answer and Verify
        // throws InvalidOperationException.
        var register = CreateFactory().WithAutomaticRegistrationIfOneImplementationForInterface().CreateScoped("one");
        register.Register<Drawing>().AsRoot();
        Assert.Throws<InvalidOperationException>(register.Verify);
    }
}
