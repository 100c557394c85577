/*
 * Marks a pending registration, whatever its service type.
 */
namespace Lantenix.Common.Ioc.CoreServices;

public interface IRegistrationToken
{
}
