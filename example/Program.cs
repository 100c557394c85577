/*
 * Shows the library in use: registrations, Verify filling in what is missing, and Get.
 */
using Lantenix.Common.Ioc.CoreServices;
using Lantenix.Common.Logging;
using Lantenix.Example;
using Microsoft.Extensions.DependencyInjection;

// With both resolvers added, Verify can register a missing interface's one implementation, or a
// concrete class as itself, before handing back the container.
var register = ContainerRegisterFactory.Create(new ServiceCollection(), new ConsoleLog())
    .WithAutomaticRegistrationIfOneImplementationForInterface()
    .WithAutomaticRegistrationOfConcreteClass()
    .CreateScoped("example");

// Greeter needs an IFormatter that nothing here registers, so Verify has to add one.
register.Register<IGreeter>().RedirectTo<Greeter>();
// In SingletonScope each Get of Settings returns one object, so the ReferenceEquals line prints
// True.
register.WithinScope(new SingletonScope()).Register<Settings>().AsRoot();
register.Register<Widget>().WithStrategy(container => new Widget(container.Get<IClock>()));

var container = register.Verify();

Console.WriteLine($"IGreeter: {container.Get<IGreeter>().Greet("world")}");
Console.WriteLine($"Settings twice, same object: {ReferenceEquals(container.Get<Settings>(), container.Get<Settings>())}");
Console.WriteLine($"Widget's clock: {container.Get<Widget>().Clock.GetType().Name}");
try
{
    // Nothing registers IComparable<Widget>, so Get throws the exception caught below.
    container.Get<IComparable<Widget>>();
}
catch (UnresolvedTypeException e)
{
    Console.WriteLine($"Unregistered: {e.Message}");
}
