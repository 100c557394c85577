/*
 * Wraps an IServiceProvider as IIocContainer so that a lookup where GetService returns null, or
 * throws InvalidOperationException for an unbuildable dependency, becomes an
 * UnresolvedTypeException naming the requested type.
 */
namespace Lantenix.Common.Ioc.CoreServices;

public class ServiceProviderAdapter(IServiceProvider serviceProvider) : IIocContainer
{
    public static IIocContainer Create(IServiceProvider serviceProvider) => new ServiceProviderAdapter(serviceProvider);
    
    public T Get<T>() where T : class => (T)Get(typeof(T));

    

    public object Get(Type type)
    {
        object result = null;
        try
        {
            result = serviceProvider.GetService(type);
        }
        catch (InvalidOperationException)
        {
        }

        return result ?? throw new UnresolvedTypeException(type);
    }
}
