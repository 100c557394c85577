/*
 * Answers which implementation to register for a type that nothing registers.
 */
namespace Lantenix.Common.Ioc.CoreServices;

public interface IUnregisteredTypeResolver
{
    /// <summary>
    /// Returns null when this resolver has no answer, so the next one is asked.
    /// </summary>
    Type? Resolve(Type type);
}
