/*
 * A pending registration of service type T; each method completes it and returns the register.
 */
using System.Linq.Expressions;

namespace Lantenix.Common.Ioc.CoreServices;

public interface IRegistrationToken<T>
{
    IScopedRegister AsRoot();

    IScopedRegister RedirectTo<TRedirect>() where TRedirect : class, T;

    IScopedRegister RedirectToACollection(params Func<IIocContainer, T>[] strategies);

    IRegistrationToken<T> RegisterProperty<TProp>(Expression<Func<T, TProp>> property) where TProp : class;

    IScopedRegister WithStrategy(Func<IIocContainer, T> strategy);
}
