/*
 * Test sample: the implementation of IRepo<T>.
 */
namespace Lantenix.Common.Ioc.Tests.Samples;

public class Repo<T> : IRepo<T>
{
}
