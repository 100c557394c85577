/*
 * Resolves a type to its implementation among the loaded types when there is exactly one; a
 * concrete class with no subclass answers itself.
 */
namespace Lantenix.Common.Ioc.CoreServices;

public class UnregisteredTypeResolverAbstractieWithSingleImplementation(
    GetImplementationsInLoadedTypes getImplementations) : IUnregisteredTypeResolver
{
    public Type? Resolve(Type type)
    {
        var implementations = getImplementations.For(type);
        return implementations.Count == 1 ? implementations.Single() : null;
    }
}
