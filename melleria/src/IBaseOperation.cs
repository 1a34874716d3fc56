/*
 * Contract for a unit of work that Scheduler queues: a name, an int-returning delegate and status
 * texts.
 */
using System;

namespace melleria {
  public interface IBaseOperation
  {
    string Name { get; }

    Func<int> Execute { get; }

    string Test();

    string StartInfo { get; }

    string ReadyInfo { get; }

    string ErrorInfo { get; }

    object Data { get; }

    bool CanUpdateUserInformation { get; }
  }
}
