using System.Linq.Expressions;

namespace Lantenix.Common.Ioc.CoreServices;

/// <summary>
/// Binds registrations to one scope. Register creates tokens that carry the parent, the scope and
/// the container factory. IsRegistered and Verify go straight to the parent ContainerRegister, so
/// every scope shares one service collection and one verification pass.
/// </summary>
public class ScopedContainerRegister : IScopedRegister
{
    private readonly ContainerRegister _parent;
    private readonly Func<IServiceProvider, IIocContainer> _containerFactory;
    private readonly IScope _scope;

    public ScopedContainerRegister(ContainerRegister parent, IScope scope,
        Func<IServiceProvider, IIocContainer> containerFactory)
    {
        _parent = parent;
        _scope = scope;
        _containerFactory = containerFactory;
    }

    public IRegistrationToken<T> Register<T>() where T : class
    {
        // Each call builds a fresh token, and typeof(T) fixes the service type handed to the
        // partial token.
        return new RegistrationToken<T>(new ScopedPartialToken(_parent,
            _containerFactory, _scope, typeof(T)));
    }

    public ITypelessRegistrationToken Register()
    {
        return new ScopedTypelessRegistrationToken(_parent, _containerFactory,
            _scope);
    }

    public bool IsRegistered(Type type)
    {
        return _parent.IsRegistered(type);
    }

    public IIocContainer Verify()
    {
        return _parent.Verify();
    }
}
