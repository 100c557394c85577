/*
 * Typed front for IPartialToken: each method turns its typed arguments into the Type- or
 * object-based form and returns the partial token's result, so calls keep chaining on a scoped
 * register. RegisterProperty always throws NotSupportedException.
 */
using System.Linq;
using System.Linq.Expressions;

namespace Lantenix.Common.Ioc.CoreServices;

public class RegistrationToken<T> : IRegistrationToken<T>, IRegistrationToken
{
    private readonly IPartialToken _scopedPartialToken;

    public RegistrationToken(IPartialToken scopedPartialToken)
    {
        _scopedPartialToken = scopedPartialToken;
    }

    public IScopedRegister AsRoot()
    {
        return _scopedPartialToken.AsRoot();
    }

    public IScopedRegister RedirectTo<TRedirect>() where TRedirect : class, T
    {
        return _scopedPartialToken.To(typeof(TRedirect));
    }

    /// <summary>
    /// Each strategy is wrapped to return object; the null-forgiving operator only silences the
    /// warning, and a null result still passes through.
    /// </summary>
    public IScopedRegister RedirectToACollection(params Func<IIocContainer, T>[] strategies)
    {
        return _scopedPartialToken.ToACollection(
            strategies.Select(func => new Func<IIocContainer, object>(
                container => func(container)!)).ToArray());
    }

    public IRegistrationToken<T> RegisterProperty<TProp>(Expression<Func<T, TProp>> property) where TProp : class
    {
        throw new NotSupportedException();
    }

    public IScopedRegister WithStrategy(Func<IIocContainer, T> strategy)
    {
        return _scopedPartialToken.WithStrategy(container => strategy(container)!);
    }
}
