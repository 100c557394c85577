/*
 * Starts a registration whose service type is given at run time.
 */
namespace Lantenix.Common.Ioc.CoreServices;

public interface ITypelessRegistrationToken
{
    IPartialToken Redirect(Type type);
}
