/*
 * Splits Scheduler into an input side that adds operations and an output side that takes them. It
 * also defines the generic queue contract of Scheduler<T> and a Windows Forms plug-in surface.
 */
using System.Windows.Forms;

namespace melleria {
  public interface ISchedulerInPut
  {
    bool IsBusy { get; }

    bool Add(IBaseOperation Operation);
  }

  public interface ISchedulerOutPut
  {
    bool IsBusy { get; }

    IBaseOperation GetOperation(int WaitTime);

    void Clear();
  }

  public interface IScheduler<T>
  {
    string Name { get; }

    bool IsEmpty { get; }

    bool Write(T Entry);

    T Read();

    T Read(int TimeOut);
  }

  public interface IToolPlugIn
  {
    ToolStripStatusLabel StatusLabel { get; }

    MenuStrip Menu { get; }
  }
}
