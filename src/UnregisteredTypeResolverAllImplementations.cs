/*
 * Resolves a non-abstract class to itself; anything else gets no answer.
 */
namespace Lantenix.Common.Ioc.CoreServices;

public class UnregisteredTypeResolverAllImplementations : IUnregisteredTypeResolver
{
    public Type? Resolve(Type type) => type is { IsClass: true, IsAbstract: false } ? type : null;
}
