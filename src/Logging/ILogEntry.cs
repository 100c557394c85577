/*
 * A message waiting to be written at a level.
 */
namespace Lantenix.Common.Logging;

public interface ILogEntry
{
    void Information();

    void Debug();
}
