/*
 * The iteration half of AllImplementationTypes: the implementation types of the registrations.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Lantenix.Common.Ioc.CoreServices;

public partial class AllImplementationTypes
{
    /// <summary>
    /// Registrations by factory or instance have no implementation type and are left out, and so
    /// are types already checked, or each round would record them again and Verify never end.
    /// </summary>
    public IReadOnlyCollection<Type> GetIteration(IServiceCollection serviceCollection, State state)
    {
        return serviceCollection
            .Select(descriptor => descriptor.ImplementationType)
            .OfType<Type>()
            .Where(_predicate)
            .Except(state.CheckedTypes)
            .ToArray();
    }
}
