/*
 * Collects registrations into one service collection and, on Verify, fills in missing constructor
 * dependencies before the provider is built. Verify passes the collection, resolvers, iteration
 * starters and log through RegisterUnresolvedTypes, then the provider factory, then the container
 * factory. RegisterUnresolvedTypes runs rounds over every iteration starter until a round leaves
 * the checked-type count unchanged. Each ExecuteIteration walks down constructor parameters one
 * level at a time. ResolveUnregisteredTypes asks the resolvers for an implementation of each
 * unregistered dependency that is not a collection, and RegisterTypesAsTransient adds the pair as
 * transient.
 */
using System.Collections;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Lantenix.Common.ExtensionMethods;
using Lantenix.Common.Logging;
using Lantenix.Common.Utilities;

namespace Lantenix.Common.Ioc.CoreServices;

public class ContainerRegister : IRegister, IScopedRegister, IScopeableRegister
{
    private readonly Func<IServiceProvider, IIocContainer> _containerFactory;
    /// <summary>
    /// Starters run in collection order within each round, and each one receives the state left by
    /// the one before it.
    /// </summary>
    private readonly IReadOnlyCollection<IIterationStarter> _iterationStarters;
    private readonly ILog _log;
    private readonly
        Func<IServiceCollection, IServiceProvider> _serviceProviderFactory;

    /// <summary>
    /// Resolvers are asked in collection order, and the first non-null answer wins.
    /// </summary>
    private readonly
        IReadOnlyCollection<IUnregisteredTypeResolver> _unregisteredTypeResolvers;

    public ContainerRegister(IServiceCollection serviceCollection,
        Func<IServiceProvider, IIocContainer> containerFactory,
        Func<IServiceCollection,
            IServiceProvider> serviceProviderFactory,
        IReadOnlyCollection<IUnregisteredTypeResolver>
            unregisteredTypeResolvers,
        IReadOnlyCollection<IIterationStarter> iterationStarters, ILog log)
    {
        _containerFactory = containerFactory;
        _serviceProviderFactory = serviceProviderFactory;
        _unregisteredTypeResolvers = unregisteredTypeResolvers;
        _iterationStarters = iterationStarters;
        _log = log.For(this);
        ServiceCollection = serviceCollection;
    }

    /// <summary>
    /// One shared transient scope backs the parameterless Register overloads, so registrations made
    /// without WithinScope use it.
    /// </summary>
    private static readonly IScope _defaultScope = new TransientScope();

    public IServiceCollection ServiceCollection { get; }

    /// <summary>
    /// Only an exact ServiceType match counts here, so a closed generic is not reported as
    /// registered when just its open definition is.
    /// </summary>
    public bool IsRegistered(Type type)
    {
        return ServiceCollection.Any(descriptor => descriptor.ServiceType == type);
    }

    public IRegistrationToken<T> Register<T>() where T : class
    {
        return WithinScope(_defaultScope).Register<T>();
    }

    public ITypelessRegistrationToken Register()
    {
        return WithinScope(_defaultScope).Register();
    }

    /// <summary>
    /// Missing dependencies are added before the provider factory runs, so the built provider can
    /// construct them; the container factory then wraps that provider.
    /// </summary>
    public IIocContainer Verify()
    {
        return ( ServiceCollection, _unregisteredTypeResolvers,
                _iterationStarters, _log )
            .Pipe(RegisterUnresolvedTypes)
            .Pipe(_serviceProviderFactory)
            .Pipe(_containerFactory);
    }

    public IScopedRegister WithinScope(IScope scope)
    {
        return new ScopedContainerRegister(this, scope,
            _containerFactory);
    }

    /// <summary>
    /// The first pass works on the starter's own types. Each later pass works on the
    /// still-unregistered constructor parameter types of the previous pass. For example, if the
    /// starter returns [A] and A takes IB, pass one registers A's resolved implementation and sets
    /// types to [IB], and pass two registers IB and moves on to the constructor parameters of IB's
    /// registered implementation. The loop ends when a pass finds nothing left to resolve.
    /// </summary>
    private static State ExecuteIteration((IServiceCollection serviceCollection,
        IReadOnlyCollection<IUnregisteredTypeResolver> unregisteredTypeResolvers,
        ILog log, IIterationStarter iterationStarter, State state) args)
    {
        var types = args.iterationStarter.GetIteration(
            args.serviceCollection, args.state);

        args.log.This(() =>
            $"Started iteration with {types.Count} types from {args.iterationStarter.GetType().GetFriendlyName()}").Information();

        var state = args.state;
        while (types.Any())
        {
            // The types are recorded as checked before they are resolved, so
            // RegisterUnresolvedTypes can compare the counts between rounds.
            state = state.WithCheckedTypes(types).WithNextSubIteration();
            types
                .Combine(args.serviceCollection)
                .Combine(args.unregisteredTypeResolvers)
                .Combine(args.log)
                .Pipe(ResolveUnregisteredTypes)
                .Combine(args.serviceCollection)
                .Combine(args.log)
                .EndPipe(RegisterTypesAsTransient);

            // UnregisteredType is the parameter type, not its implementation, so the next pass
            // resolves and registers these types themselves. Constructors are read from each type's
            // last registered implementation, as an interface has none.
            types = types
                .Select(type => args.serviceCollection.LastOrDefault(descriptor => descriptor.ServiceType == type)?.ImplementationType ?? type)
                .ToArray()
                .Pipe(GetConstructorParameterTypes)
                .Combine(args.serviceCollection)
                .Combine(args.unregisteredTypeResolvers)
                .Combine(args.log)
                .Pipe(ResolveUnregisteredTypes)
                .Select(resolvedType => resolvedType.UnregisteredType)
                .ToArray();
        }

        return state;
    }

    /// <summary>
    /// Reads every constructor that GetConstructors returns, in parallel, and keeps each parameter
    /// type once; the output order is not fixed, and empty input gives an empty array.
    /// </summary>
    private static IReadOnlyCollection<Type> GetConstructorParameterTypes(
        IReadOnlyCollection<Type> types)
    {
        return types
            .AsParallel()
            .SelectMany(implementationType => implementationType.GetConstructors())
            .SelectMany(constructor => constructor.GetParameters())
            .Select(parameter => parameter.ParameterType)
            .Distinct()
            .ToArray();
    }

    /// <summary>
    /// Non-generic types always pass. A generic type is dropped when IEnumerable&lt;&gt; is
    /// assignable from its generic definition, as it is for IEnumerable&lt;IFoo&gt; itself.
    /// </summary>
    private static bool IsNotACollection(Type parameterType)
    {
        return !parameterType.IsGenericType ||
               !typeof(IEnumerable<>).IsAssignableFrom(
                   parameterType.GetGenericTypeDefinition());
    }

    private static bool IsNotRegistered(Type parameterType,
        IServiceCollection serviceCollection)
    {
        return serviceCollection.All(
            descriptor => descriptor.ServiceType != parameterType);
    }

    /// <summary>
    /// A closed type such as IRepo&lt;Order&gt; counts as registered when a descriptor has the open
    /// IRepo&lt;&gt; as its service type.
    /// </summary>
    private static bool IsNotRegisteredAsOpenGeneric(Type parameterType,
        IServiceCollection
            serviceCollection)
    {
        if (!parameterType.IsGenericType)
            return true;

        var serviceType = parameterType.GetGenericTypeDefinition();

        return serviceCollection.All(
            descriptor => descriptor.ServiceType != serviceType);
    }

    /// <summary>
    /// All pairs are logged first and then added, with the unregistered type as the service type
    /// and the resolved type as the implementation.
    /// </summary>
    private static void RegisterTypesAsTransient((
        IReadOnlyCollection<(Type UnregisteredType, Type Resolved)> resolvedTypes,
        IServiceCollection serviceCollection, ILog log) args)
    {
        args.resolvedTypes.ForEach(tuple => args.log.This(() =>
                $"Missing dependency to {tuple.UnregisteredType.GetFriendlyName()} detected, automatically registring {tuple.Resolved.GetFriendlyName()}")
            .Information());

        args.resolvedTypes.ForEach(tuple =>
        {
            args.serviceCollection.AddTransient(tuple.UnregisteredType, tuple.Resolved);
        });
    }

    /// <summary>
    /// Returns the collection untouched when there are no resolvers or no starters. Otherwise it
    /// runs rounds, because a later starter can expose types that an earlier one's registrations
    /// made relevant.
    /// </summary>
    private static IServiceCollection RegisterUnresolvedTypes(
        (IServiceCollection serviceCollection,
            IReadOnlyCollection<IUnregisteredTypeResolver>
                unregisteredTypeResolvers,
            IReadOnlyCollection<IIterationStarter> iterationStarters, ILog log)
            args)
    {
        if (!args.unregisteredTypeResolvers.Any()
            || !args.iterationStarters.Any())
        {
            args.log.This(() =>
                    "No resolvers or no iterationstarters specified, skipped register unresolved types")
                .Debug();
            return args.serviceCollection;
        }

        var state = State.NewState;
        var previousState = state;
        // previousState starts equal to state, so the counts match at first and only the Iteration
        // == 0 test lets the first round start.
        while (state.Iteration == 0 ||
               state.CheckedTypes.Count != previousState.CheckedTypes.Count)
        {
            previousState = state;
            state = args.iterationStarters.Aggregate(state,
                (previous, iterationStarter) => ( args.serviceCollection,
                        args.unregisteredTypeResolvers, args.log,
                        iterationStarter, previous.WithIterationStarter(iterationStarter) )
                    .Pipe(ExecuteIteration))
                .WithNextIteration();
        }

        return args.serviceCollection;
    }

    /// <summary>
    /// The filter query is deferred, so both the logged Count() and the final ToArray run it. When
    /// no resolver returns a type, First throws InvalidOperationException and Verify stops.
    /// </summary>
    private static
        IReadOnlyCollection<(Type UnregisteredType, Type Resolved)>
        ResolveUnregisteredTypes((IReadOnlyCollection<Type> types,
            IServiceCollection serviceCollection,
            IReadOnlyCollection<IUnregisteredTypeResolver>
                unregisteredTypeResolvers, ILog log) args)
    {
        IEnumerable<Type> undeclaredDependencies = args.types
            .AsParallel()
            .Where(IsNotACollection)
            .Where(parameterType => IsNotRegistered(parameterType, args.serviceCollection))
            .Where(parameterType =>
                IsNotRegisteredAsOpenGeneric(parameterType, args.serviceCollection));

        args.log.This(() =>
            $"There were {args.types.Count} types to check of which {undeclaredDependencies.Count()} should be resolved").Information();

        return undeclaredDependencies
            .Select(unregisteredType =>
                ( UnregisteredType: unregisteredType,
                    Resolved: args.unregisteredTypeResolvers
                        .Select(resolver =>
                            resolver.Resolve(unregisteredType))
                        .First(resolvedType => resolvedType != null)
                        ?? throw new InvalidOperationException() ))
            .ToArray();
    }
}
