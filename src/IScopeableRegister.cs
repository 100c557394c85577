/*
 * A register that can hand out a register for another scope.
 */
namespace Lantenix.Common.Ioc.CoreServices;

public interface IScopeableRegister
{
    IScopedRegister WithinScope(IScope scope);
}
