/*
 * Output side of a scheduler: GetOperation takes a wait time and returns an IBaseOperation.
 */
namespace melleria.Os32PlugIns
{
    public interface ISchedulerOutPut
    {
        bool IsBusy { get; }
        IBaseOperation GetOperation(int WaitTime);
        void Clear();
    }
}
