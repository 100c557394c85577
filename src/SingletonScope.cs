/*
 * A scope with one object per service. ScopedPartialToken maps it to AddSingleton; where a token
 * asks it through GetOrAdd, it keeps objects as ObjectScope does.
 */
namespace Lantenix.Common.Ioc.CoreServices;

public class SingletonScope : ObjectScope
{
}
