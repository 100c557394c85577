/*
 * Configures how ContainerRegister fills in missing dependencies, then creates it. The With and
 * ForTheseTypes methods add resolvers or replace the type filter, then return the factory for
 * chaining. Each Create builds a new ContainerRegister over the same service collection, resolver
 * list and log, with two iteration starters that both get the current filter.
 */
using Microsoft.Extensions.DependencyInjection;
using Lantenix.Common.ExtensionMethods;
using Lantenix.Common.Logging;
using Lantenix.Common.Utilities;

namespace Lantenix.Common.Ioc.CoreServices;

public class ContainerRegisterFactory : IRegisterFactory
{
    private readonly IServiceCollection _serviceCollection;
    private readonly ILog _log;
    private readonly Builder<ContainerRegisterFactory> _builder;

    /// <summary>
    /// This list instance is passed to every register created, so a resolver added later is still
    /// seen at Verify. The order of the With calls sets resolver priority.
    /// </summary>
    private readonly List<IUnregisteredTypeResolver> _unregisteredTypeResolvers = [];

    /// <summary>
    /// The default keeps types whose namespace begins with the prefix literal; a type with no
    /// namespace is excluded.
    /// </summary>
    private Func<Type, bool> _typesToIncludePredicate = (type) => type.Namespace?.StartsWith("Lantenix") ?? false;

    public ContainerRegisterFactory(IServiceCollection serviceCollection, ILog log)
    {
        _serviceCollection = serviceCollection;
        _log = log.For(this);
        _builder = Builder.Create(this);
    }

    public static ContainerRegisterFactory Create(IServiceCollection serviceCollection, ILog log)
    {
        return new ContainerRegisterFactory(serviceCollection, log);
    }

    /// <summary>
    /// The id is not used, and each call builds a fresh register over the shared collection.
    /// </summary>
    public IScopedRegister Create(string id)
    {
        return this.Create();
    }

    public IRegister CreateScoped(string id)
    {
        return this.Create();
    }

    /// <summary>
    /// The predicate is read when Create runs, so ForTheseTypes only affects registers created
    /// after it is called.
    /// </summary>
    private ContainerRegister Create()
    {
        return new ContainerRegister(_serviceCollection,
            ServiceProviderAdapter.Create,
            BuildServiceProvider,
            _unregisteredTypeResolvers,
            new IIterationStarter[]
            {
                new AllImplementationTypes(_typesToIncludePredicate),
                new UnresolvableTypes(_typesToIncludePredicate)
            }, _log);
    }

    /// <summary>
    /// Adds a resolver that looks for a single implementation among the loaded types; it is tried
    /// after any resolvers added earlier.
    /// </summary>
    public ContainerRegisterFactory
        WithAutomaticRegistrationIfOneImplementationForInterface()
    {
        return _builder.With(() =>
            _unregisteredTypeResolvers.Add(
                new UnregisteredTypeResolverAbstractieWithSingleImplementation(
                    new GetImplementationsInLoadedTypes())));
    }

    public ContainerRegisterFactory
        WithAutomaticRegistrationOfConcreteClass()
    {
        return _builder.With(() =>
            _unregisteredTypeResolvers.Add(
                new UnregisteredTypeResolverAllImplementations()));
    }

    public ContainerRegisterFactory ForTheseTypes(Func<Type, bool> predicate)
    {
        return _builder.With(() =>
                _typesToIncludePredicate = predicate);
    }

    /// <summary>
    /// With ValidateScopes set, the provider refuses to resolve scoped services from the root
    /// provider.
    /// </summary>
    private IServiceProvider BuildServiceProvider(IServiceCollection serviceCollection)
    {
        return serviceCollection.BuildServiceProvider(
            new ServiceProviderOptions { ValidateScopes = true });
    }
}
