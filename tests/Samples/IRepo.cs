/*
 * Test sample: an open generic service.
 */
namespace Lantenix.Common.Ioc.Tests.Samples;

public interface IRepo<T>
{
}
