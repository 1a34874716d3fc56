/*
 * Passes operations from an input side to an output side one at a time. Add writes an operation
 * into the inner SchedulerQueue only while the scheduler is not busy, and GetOperation reads it
 * back and clears the busy flag. The _IsBusy flag therefore acts as a single-slot gate in front of
 * a queue that could hold many items. SchedulerQueue pairs a lock with a ManualResetEvent so that
 * a reader can block until a writer signals. Disposing the scheduler disposes the queue and its
 * event.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace melleria {
  public class Scheduler : ISchedulerInPut, ISchedulerOutPut, IDisposable
  {
    private string _Name;
    private bool _IsBusy;
    private Scheduler.SchedulerQueue _SchedulerQueue;
    private bool _disposed;

    public string Name
    {
      get
      {
        return this._Name;
      }
    }

    public bool IsBusy
    {
      get
      {
        return this._IsBusy;
      }
    }

    /// <summary>
    /// While busy, the operation is not written and the call returns true, the current busy state.
    /// When idle, busy becomes true only if Write accepted the operation, so a null operation
    /// returns false and leaves the scheduler idle.
    /// </summary>
    public bool Add(IBaseOperation Operation)
    {
      if (!this._IsBusy)
        this._IsBusy = this._SchedulerQueue.Write(Operation);
      return this._IsBusy;
    }

    /// <summary>
    /// Returns null without touching the queue when not busy. When busy, the read waits up to
    /// WaitTime milliseconds, or indefinitely for values below 1, and busy is cleared even if the
    /// read returned null.
    /// </summary>
    public IBaseOperation GetOperation(int WaitTime)
    {
      IBaseOperation baseOperation = null;
      if (this._IsBusy)
      {
        baseOperation = this._SchedulerQueue.Read(WaitTime);
        this._IsBusy = false;
      }
      return baseOperation;
    }

    public void Clear()
    {
      this._SchedulerQueue.Clear();
      this._IsBusy = false;
    }

    public Scheduler()
    {
      this.InitData(this.GetType().Name);
    }

    public Scheduler(string Name)
    {
      this.InitData(Name);
    }

    private void InitData(string Name)
    {
      this._Name = Name;
      this._IsBusy = false;
      this._SchedulerQueue = new Scheduler.SchedulerQueue(this._Name);
    }

    ~Scheduler()
    {
      this.Dispose();
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The _disposed flag turns repeated calls into no-ops; the queue reference is dropped whether
    /// or not disposing is true.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (this._disposed)
        return;
      if (disposing && this._SchedulerQueue != null)
        this._SchedulerQueue.Dispose();
      this._SchedulerQueue = (Scheduler.SchedulerQueue) null;
      this._disposed = true;
    }

    internal class SchedulerQueue : IDisposable
    {
      private string _Name;
      private Queue<IBaseOperation> _SchedulerQueue = new Queue<IBaseOperation>();
      private object _Mutex = new object();
      private ManualResetEvent _OperationArrivedEvent = new ManualResetEvent(false);
      private bool _disposed;

      public string Name
      {
        get
        {
          return this._Name;
        }
      }

      public int Count
      {
        get
        {
          return this._SchedulerQueue.Count;
        }
      }

      public bool IsEmpty
      {
        get
        {
          if (this._SchedulerQueue.Count > 0)
            return false;
          return true;
        }
      }

      public SchedulerQueue()
      {
        this.InitData(this.GetType().Name);
      }

      public SchedulerQueue(string Name)
      {
        this.InitData(Name);
      }

      private void InitData(string Name)
      {
        this._Name = Name;
      }

      ~SchedulerQueue()
      {
        this.Dispose();
      }

      public void Dispose()
      {
        this.Dispose(true);
        GC.SuppressFinalize(this);
      }

      protected virtual void Dispose(bool disposing)
      {
        if (this._disposed)
          return;
        if (disposing)
        {
          this._SchedulerQueue.Clear();
          this._OperationArrivedEvent.Dispose();
        }
        this._SchedulerQueue = (Queue<IBaseOperation>) null;
        this._OperationArrivedEvent = (ManualResetEvent) null;
        this._disposed = true;
      }

      public bool Write(IBaseOperation Operation)
      {
        if (Operation == null)
          return false;
        lock (this._Mutex)
        {
          this._SchedulerQueue.Enqueue(Operation);
          this._OperationArrivedEvent.Set();
        }
        return true;
      }

      public IBaseOperation Read()
      {
        IBaseOperation baseOperation = null;
        if (this._SchedulerQueue.Count == 0)
          this._OperationArrivedEvent.WaitOne();
        lock (this._Mutex)
        {
          baseOperation = this._SchedulerQueue.Dequeue();
          this._OperationArrivedEvent.Reset();
        }
        return baseOperation;
      }

      public IBaseOperation Read(int WaitTime)
      {
        IBaseOperation baseOperation = null;
        // Values below 1, including 0, become -1, which WaitOne treats as an infinite wait.
        if (WaitTime < 1)
          WaitTime = -1;
        // The Count check skips waiting when items are already queued, because the event is reset
        // after every dequeue even if more items remain.
        if (this._SchedulerQueue.Count > 0 || this._OperationArrivedEvent.WaitOne(WaitTime))
        {
          lock (this._Mutex)
          {
            baseOperation = this._SchedulerQueue.Dequeue();
            this._OperationArrivedEvent.Reset();
          }
        }
        return baseOperation;
      }

      public void Clear()
      {
        lock (this._Mutex)
        {
          this._SchedulerQueue.Clear();
          this._OperationArrivedEvent.Reset();
        }
      }
    }
  }
}
