/*
 * Test sample: the one implementation of IClock.
 */
namespace Lantenix.Common.Ioc.Tests.Samples;

public class Clock : IClock
{
}
