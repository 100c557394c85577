/*
 * A pending registration of a service type known only as a Type; each method completes it and
 * returns the register.
 */
namespace Lantenix.Common.Ioc.CoreServices;

public interface IPartialToken
{
    IScopedRegister AsRoot();

    IScopedRegister To(Type type);

    IScopedRegister ToACollection(params Func<IIocContainer, object>[] strategies);

    IScopedRegister WithStrategy(Type to, Func<IIocContainer, Type, object> strategy);

    IScopedRegister WithStrategy(Func<IIocContainer, object> strategy);

    Func<IIocContainer, object> NothingButReturnAsStrategy(Func<IIocContainer, object> strategy);
}
