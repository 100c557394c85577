/*
 * Runs an action and returns the value it was created with, so that a method can do its work and
 * still return its owner for chaining.
 */
namespace Lantenix.Common.Utilities;

public class Builder<T>(T value)
{
    public T With(Action action)
    {
        action();
        return value;
    }
}
