/*
 * An iteration starter that tries to resolve every registered service type that passes its filter
 * (a null filter keeps them all), except open generic definitions. It returns the types whose
 * resolution raised UnresolvedTypeException and that no earlier pass checked, as checking them again
 * would change nothing and keep Verify going.
 */
using Lantenix.Common.ExtensionMethods;
using Lantenix.Common.Logging;
using Microsoft.Extensions.DependencyInjection;

namespace Lantenix.Common.Ioc.CoreServices;

using Diagnostics = Logging.Diagnostics;

public class UnresolvableTypes(Func<Type, bool>? predicate) : IIterationStarter
{
    private readonly Func<Type, bool>? _predicate = predicate;

    public IReadOnlyCollection<Type> GetIteration(IServiceCollection serviceCollection, State state)
    {
        // Open generic definitions are skipped because they can't be resolved without type
        // arguments, and so are types the filter keeps out, which no round would register. A
        // service type registered twice is checked twice.
        var types = serviceCollection.Select(descriptor => descriptor.ServiceType).Where(type => !type.IsGenericTypeDefinition && (_predicate?.Invoke(type) ?? true)).ToList();

        Diagnostics.Target = ServiceProviderAdapter.Create(serviceCollection.BuildServiceProvider());

        Console.WriteLine($"{Diagnostics.Target} {types.Count}");

        Diagnostics.ShortContainer = container =>
            types
                .SelectMany(type => (type, container).Pipe(GetUnresolvedType))
                .ToArray();

        return Diagnostics.ShortContainer.Invoke().Except(state.CheckedTypes).ToArray();
    }


    private IEnumerable<Type> GetUnresolvedType((Type Type, IIocContainer Container) args)
    {
        Type? unresolvedType = null;
        try
        {
            // Only UnresolvedTypeException counts as a failure; any other exception leaves the
            // method.
            args.Container.Get(args.Type).GetType();
        }
        catch (UnresolvedTypeException e)
        {
            unresolvedType = e.UnresolvedType;
        }

        // Yields at most one type per checked service type.
        if (unresolvedType != null)
        {
            yield return unresolvedType;
        }
    }
}
