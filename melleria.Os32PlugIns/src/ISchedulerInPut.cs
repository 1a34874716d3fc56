/*
 * Input side of a scheduler: Add takes an IBaseOperation and returns a bool.
 */
namespace melleria.Os32PlugIns
{
    public interface ISchedulerInPut
    {
        bool IsBusy { get; }
        bool Add(IBaseOperation Operation);
    }
}
