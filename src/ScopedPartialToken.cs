/*
 * Turns a pending registration of one service type into Microsoft DI registrations according to an
 * IScope. SingletonScope and TransientScope map directly to AddSingleton and AddTransient.
 * ObjectScope, or any other scope, registers a transient factory whose object comes from the
 * scope's GetOrAdd. Each public registration method passes its work as a lambda to _builder.With
 * and returns that call's result. Strategies receive an IIocContainer that _containerFactory builds
 * from whichever provider is resolving the service.
 */
using Lantenix.Common.Utilities;
using Lantenix.Common.ExtensionMethods;
using Microsoft.Extensions.DependencyInjection;

namespace Lantenix.Common.Ioc.CoreServices;

public class ScopedPartialToken : IPartialToken
{
    private readonly ContainerRegister _containerRegister;
    /// <summary>
    /// Runs inside each registered factory at resolution time, not at registration, so a strategy
    /// resolves from the provider (root or scoped) that is building the service.
    /// </summary>
    private readonly Func<IServiceProvider, IIocContainer> _containerFactory;
    private readonly IScope _scope;
    /// <summary>
    /// The service type being registered; To and the strategies supply what is returned for it.
    /// </summary>
    private readonly Type _type;

    public ScopedPartialToken(ContainerRegister containerRegister,
        Func<IServiceProvider, IIocContainer> containerFactory, IScope scope, Type type)
    {
        _containerRegister = containerRegister;
        _containerFactory = containerFactory;
        _scope = scope;
        _type = type;
        _builder = Builder.Create<IScopedRegister>(containerRegister);
    }

    private readonly Builder<IScopedRegister> _builder;
    
    public IScopedRegister AsRoot() =>
        _builder.With(() =>
        {
            // The cases are type patterns, so subclasses of SingletonScope or TransientScope match
            // too. _type is registered as its own implementation, so it must be constructible. Any
            // other scope throws before anything is added.
            switch (_scope)
            {
                case SingletonScope: 
                    _containerRegister.ServiceCollection.AddSingleton(_type);
                    return;
                case TransientScope:
                    _containerRegister.ServiceCollection.AddTransient(_type);
                    return;
                default:
                    throw new InvalidOperationException(
                        "Current scope is not allowed for AsRoot. Use your own scope outside of the registration or work around with an interface and register that within a scope");
            }
        });

    public IScopedRegister To(Type type) => _builder.With(() =>
    {
        switch (_scope)
        {
            case SingletonScope:
                _containerRegister.ServiceCollection.AddSingleton(_type, type);
                return;
            case TransientScope:
                _containerRegister.ServiceCollection.AddTransient(_type, type);
                return;
            // ObjectScope and every unrecognised scope share this branch.
            case ObjectScope:
            default:
                // The creator resolves the implementation type from the same provider on each
                // call. Whether a new object is built is left to the scope's GetOrAdd.
                AddViaScope(provider => () => provider.GetService(type));

                // Without this self-registration, GetService(type) would return null for an
                // unregistered implementation type. If the type is already registered, nothing is
                // added and the existing registration and its lifetime are used.
                if (!_containerRegister.IsRegistered(type))
                    _containerRegister.ServiceCollection.AddTransient(type);
                return;
        }
    });

    /// <summary>
    /// Each strategy becomes a separate registration of _type. Microsoft DI's GetService returns
    /// the last one, while resolving IEnumerable of the type yields all of them in registration
    /// order.
    /// </summary>
    public IScopedRegister ToACollection(params Func<IIocContainer, object>[] strategies) =>
        _builder.With(() => strategies.ForEach(strategy => WithStrategy(strategy)));

    /// <summary>
    /// Binds the target type into the strategy so that this overload follows the same scope switch
    /// as the single-argument one.
    /// </summary>
    public IScopedRegister WithStrategy(Type to, Func<IIocContainer, Type, object> strategy) =>
        WithStrategy(container => strategy(container, to));

    public IScopedRegister WithStrategy(Func<IIocContainer, object> strategy) =>
    _builder.With(() =>
    {
        switch (_scope)
        {
            case SingletonScope:
                // For a singleton the factory and the container factory run once, on first
                // resolution. In the transient branch they run on every request.
                _containerRegister.ServiceCollection.AddSingleton(_type,
                    serviceprovider => strategy(_containerFactory(serviceprovider)));
                return;
            case TransientScope:
                _containerRegister.ServiceCollection.AddTransient(_type,
                    serviceprovider => strategy(_containerFactory(serviceprovider)));
                return;
            case ObjectScope:
            default:
                AddViaScope(provider => () => strategy(_containerFactory(provider))); 
                return;
        }
    });
        

    public Func<IIocContainer, object> NothingButReturnAsStrategy(Func<IIocContainer, object> strategy)
    {
        throw new NotSupportedException("geen idee nog");
    }

    /// <summary>
    /// The registration is always transient, so the container calls this factory on every request.
    /// The creator it builds is handed to the scope's GetOrAdd, and whatever that returns is the
    /// resolved object.
    /// </summary>
    private void AddViaScope(Func<IServiceProvider, Func<object>> createInstance) =>
        _containerRegister.ServiceCollection.AddTransient(_type,
            provider => _scope.GetOrAdd<object>(createInstance(provider)));
}

/// <summary>
/// Unlike ScopedPartialToken, this class sends To, ToACollection and both WithStrategy overloads
/// through AddViaScope whatever the scope kind. Even SingletonScope is therefore served by a
/// transient factory plus GetOrAdd.
/// </summary>
public class ScopedPartialTokenV1 : IPartialToken
{
    private readonly ContainerRegister _containerRegister;
        private readonly Func<IServiceProvider, IIocContainer> _containerFactory;
        private readonly IScope _scope;
        private readonly Type _type;

        public ScopedPartialTokenV1(ContainerRegister containerRegister, 
            Func<IServiceProvider, IIocContainer> containerFactory, IScope scope, Type type)
        {
            _containerRegister = containerRegister;
            _containerFactory = containerFactory;
            _scope = scope;
            _type = type;
            _builder = Builder.Create<IScopedRegister>(containerRegister);
        }

        private readonly Builder<IScopedRegister> _builder;
        
        public IScopedRegister AsRoot() =>
            _builder.With(() =>
            {
                // Only TransientScope passes here, so a SingletonScope throws as well.
                if (_scope is not TransientScope)
                    throw new InvalidOperationException(
                        "Only transactionscope is allowed for AsRoot. Use your own scope or work around with an interface and register that within a scope");
                _containerRegister.ServiceCollection.AddTransient(_type);
            }
            );
        

        public IScopedRegister To(Type type) => _builder.With(() =>
        {
            AddViaScope(provider => () => provider.GetService(type));

            // Same self-registration as in ScopedPartialToken.To, so that GetService(type) can
            // build the implementation.
            if (!_containerRegister.IsRegistered(type))
                _containerRegister.ServiceCollection.AddTransient(type);
        });
        
        public IScopedRegister ToACollection(params Func<IIocContainer, object>[] strategies) =>
            _builder.With(() =>
            {
                strategies.ForEach(func =>
                {
                    AddViaScope(provider => () => func(_containerFactory(provider)));
                });
            });

        public IScopedRegister WithStrategy(Type to, Func<IIocContainer, Type, object> strategy) => _builder.With(() =>
        {
            AddViaScope(provider => () => strategy(_containerFactory(provider), to));
        });

        /// <summary>
        /// A one-element ToACollection, so this overload also goes through AddViaScope.
        /// </summary>
        public IScopedRegister WithStrategy(Func<IIocContainer, object> strategy) =>
            ToACollection(
                strategy);

        public Func<IIocContainer, object> NothingButReturnAsStrategy(Func<IIocContainer, object> strategy)
        {
            throw new NotSupportedException("geen idee nog");
        }

        private void AddViaScope(Func<IServiceProvider, Func<object>> createInstance) =>
            _containerRegister.ServiceCollection.AddTransient(_type,
                provider => _scope.GetOrAdd<object>(createInstance(provider)));
    
}

public class ScopedTypelessRegistrationToken : ITypelessRegistrationToken
{
    private readonly ContainerRegister _containerRegister;
        private readonly Func<IServiceProvider, IIocContainer> _containerFactory;
        private readonly IScope _scope;

        public ScopedTypelessRegistrationToken(ContainerRegister containerRegister, 
            Func<IServiceProvider, IIocContainer> containerFactory, IScope scope)
        {
            _containerRegister = containerRegister;
            _containerFactory = containerFactory;
            _scope = scope;
        }
        /// <summary>
        /// Every redirected type gets a ScopedPartialToken that shares this register, container
        /// factory and scope instance.
        /// </summary>
        public IPartialToken Redirect(Type type) => new ScopedPartialToken(_containerRegister, _containerFactory, _scope, type);
}
