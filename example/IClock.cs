/*
 * Example dependency that only Widget's strategy asks for.
 */
namespace Lantenix.Example;

public interface IClock
{
    DateTime Now { get; }
}
