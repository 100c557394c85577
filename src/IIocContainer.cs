/*
 * What Verify hands back: resolves registered services by type.
 */
namespace Lantenix.Common.Ioc.CoreServices;

public interface IIocContainer
{
    T Get<T>() where T : class;

    object Get(Type type);
}
