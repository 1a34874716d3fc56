/*
 * Contract for an operation: an Execute delegate returning an int, a Test method, start, ready and
 * error texts, a Data object and a user-information flag.
 */
using System;

namespace melleria.Os32PlugIns
{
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
