/*
 * Finds the non-abstract classes, among the types of the assemblies loaded in the app domain, that
 * can be assigned to a given type; a concrete class counts itself.
 */
using System.Reflection;

namespace Lantenix.Common.Ioc.CoreServices;

public class GetImplementationsInLoadedTypes
{
    /// <summary>
    /// Called from a parallel query. An assembly whose types cannot all be loaded gives the types
    /// that did load.
    /// </summary>
    public IReadOnlyCollection<Type> For(Type type)
    {
        return AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(LoadableTypes)
            .Where(candidate => candidate is { IsClass: true, IsAbstract: false } && type.IsAssignableFrom(candidate))
            .ToArray();
    }

    private static IEnumerable<Type> LoadableTypes(Assembly assembly)
    {
        try
        {
            return assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            return e.Types.OfType<Type>();
        }
    }
}
