/*
 * Supplies the types to check in one round, given the registrations and the current State.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Lantenix.Common.Ioc.CoreServices;

public interface IIterationStarter
{
    IReadOnlyCollection<Type> GetIteration(IServiceCollection serviceCollection, State state);
}
