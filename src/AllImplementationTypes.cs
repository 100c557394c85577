/*
 * Stores the caller's type filter for this iteration starter, which ContainerRegister asks for the
 * types to scan.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Lantenix.Common.Ioc.CoreServices;

public partial class AllImplementationTypes : IIterationStarter
{
    private readonly Func<Type, bool> _predicate;

    public AllImplementationTypes(Func<Type, bool> predicate)
    {
        _predicate = predicate;
    }
}
