/*
 * Creates a Builder for a value.
 */
namespace Lantenix.Common.Utilities;

public static class Builder
{
    public static Builder<T> Create<T>(T value) => new(value);
}
