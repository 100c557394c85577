/*
 * Immutable record of check progress: each checked type is stored with the iteration, starter and
 * sub-iteration current when it was recorded. Every With method returns a new State and leaves
 * this one unchanged.
 */
using Lantenix.Common.Utilities;

namespace Lantenix.Common.Ioc.CoreServices;

public class State
{
    public State(IReadOnlyCollection<(int iteration, IIterationStarter iterationStarter, int subIteration,
        Type type)> checkedTypesPerIteration, int iteration, IIterationStarter iterationStarter, int subIteration)
    {
        // Derived from the tuples, so a type checked in several rounds appears here several times.
        CheckedTypes = checkedTypesPerIteration.Select(tuple => tuple.type).ToArray();
        CheckedTypesPerIteration = checkedTypesPerIteration;
        Iteration = iteration;
        IterationStarter = iterationStarter;
        SubIteration = subIteration;
    }

    /// <summary>
    /// Iteration 0, no starter, no types. It is shareable as a static because nothing mutates it.
    /// </summary>
    public static State NewState { get; } = new State(new (int, IIterationStarter, int, Type)[]{}, 0, null, 0);

    /// <summary>
    /// Append keeps duplicates, e.g. recording typeof(A) twice in the same sub-iteration stores two
    /// equal tuples.
    /// </summary>
    public State WithCheckedType(Type type) =>
        new State(CheckedTypesPerIteration.Append((Iteration, IterationStarter, SubIteration, type)).ToArray(), Iteration,
            IterationStarter, SubIteration);

    /// <summary>
    /// Union drops tuples equal in all four fields, including duplicates already present. Adding
    /// typeof(A) twice in iteration 1, sub 0 with the same starter leaves one entry; after
    /// WithNextSubIteration it adds another.
    /// </summary>
    public State WithCheckedTypes(IReadOnlyCollection<Type> types) =>
        new State(CheckedTypesPerIteration.Union(types.Select(type => (Iteration, IterationStarter, SubIteration, type))).ToArray(),
            Iteration, IterationStarter, SubIteration);

    /// <summary>
    /// A new starter restarts sub-iterations at 0.
    /// </summary>
    public State WithIterationStarter(IIterationStarter iterationStarter) =>
        new State(CheckedTypesPerIteration, Iteration, iterationStarter, 0);

    /// <summary>
    /// Moving to the next iteration clears the starter and the sub-iteration.
    /// </summary>
    public State WithNextIteration() => new State(CheckedTypesPerIteration, Iteration + 1, null, 0);

    public State WithNextSubIteration() => new State(CheckedTypesPerIteration, Iteration, IterationStarter, SubIteration + 1);

    public IReadOnlyCollection<Type> CheckedTypes { get; }

    public IReadOnlyCollection<(int Iteration, IIterationStarter IterationStarter, int SubIteration, Type type)>
        CheckedTypesPerIteration { get; }

    public int Iteration { get; }

    public IIterationStarter IterationStarter { get; }

    public int SubIteration { get; }
}
