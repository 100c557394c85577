/*
 * A register whose registrations all fall in one scope, and that verifies the whole collection.
 */
namespace Lantenix.Common.Ioc.CoreServices;

public interface IScopedRegister
{
    IRegistrationToken<T> Register<T>() where T : class;

    ITypelessRegistrationToken Register();

    bool IsRegistered(Type type);

    IIocContainer Verify();
}
