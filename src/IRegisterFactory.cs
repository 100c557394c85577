/*
 * Creates registers over one service collection.
 */
namespace Lantenix.Common.Ioc.CoreServices;

public interface IRegisterFactory
{
    IScopedRegister Create(string id);

    IRegister CreateScoped(string id);
}
