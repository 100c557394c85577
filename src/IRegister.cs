/*
 * The register CreateScoped hands out: registers in the default scope and can reach WithinScope.
 */
namespace Lantenix.Common.Ioc.CoreServices;

public interface IRegister : IScopedRegister, IScopeableRegister
{
}
