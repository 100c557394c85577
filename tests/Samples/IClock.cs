/*
 * Test sample: an interface with one implementation, Clock.
 */
namespace Lantenix.Common.Ioc.Tests.Samples;

public interface IClock
{
}
