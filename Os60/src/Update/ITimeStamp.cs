/*
 * Read-only view of a timestamp: its format, its text value, its parsed DateTime and whether it
 * was initialised correctly.
 */
using System;

namespace melleria.Update
{

  public interface ITimeStamp
  {
    string Format { get; }
    string Value { get; }
    DateTime DateTime { get; }
    bool IsCorrectInitialized { get; }
  }

}
