/*
 * Generic blocking queue. Write enqueues under a lock and sets a ManualResetEvent, and readers
 * wait on that event before dequeuing under the same lock. The event stays set while items remain
 * and is reset only once the queue is empty. A reader that finds the queue already emptied by
 * another reader goes back to waiting.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace melleria {
  public class Scheduler<T> : IScheduler<T>, IDisposable
  {
    private string _Name;
    private Queue<T> _Queue;
    private object mMutex;
    private ManualResetEvent mOperationArrivedEvent;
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
        return this._Queue.Count;
      }
    }

    public bool IsEmpty
    {
      get
      {
        if (this._Queue.Count > 0)
          return false;
        return true;
      }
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
      this._Queue = new Queue<T>();
      this.mMutex = new object();
      this.mOperationArrivedEvent = new ManualResetEvent(false);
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

    protected virtual void Dispose(bool disposing)
    {
      if (this._disposed)
        return;
      lock (this.mMutex)
      {
        if (disposing)
        {
          this._Queue.Clear();
          this.mOperationArrivedEvent.Dispose();
        }
        this._Queue = (Queue<T>) null;
        this.mOperationArrivedEvent = (ManualResetEvent) null;
        this._disposed = true;
      }
    }

    public bool Write(T Entry)
    {
      // For value types T this comparison is never true, so only null references are rejected.
      if (Entry == null)
        return false;
      lock (this.mMutex)
      {
        this._Queue.Enqueue(Entry);
        this.mOperationArrivedEvent.Set();
      }
      return true;
    }

    public T Read()
    {
      T obj = default (T);
      while (true)
      {
        // The wait happens outside the lock so that writers can still enqueue. The count is
        // checked again under the lock because another reader may have taken the item first; in
        // that case the event is reset and the loop waits again.
        if (this._Queue.Count == 0)
          this.mOperationArrivedEvent.WaitOne();
        lock (this.mMutex)
        {
          if (this._Queue.Count > 0)
          {
            obj = this._Queue.Dequeue();
            if (this._Queue.Count == 0)
              this.mOperationArrivedEvent.Reset();
            break;
          }
          this.mOperationArrivedEvent.Reset();
        }
      }
      return obj;
    }

    public T Read(int WaitTime)
    {
      T obj = default (T);
      // Values below 1 become -1, an infinite wait; for example, Read(0) blocks until an item
      // arrives instead of returning at once.
      if (WaitTime < 1)
        WaitTime = -1;
      if (this._Queue.Count > 0 || this.mOperationArrivedEvent.WaitOne(WaitTime))
      {
        lock (this.mMutex)
        {
          if (this._Queue.Count > 0)
            obj = this._Queue.Dequeue();
          if (this._Queue.Count == 0)
            this.mOperationArrivedEvent.Reset();
        }
      }
      // Returns default(T) when the wait timed out or when another reader took the last item
      // first.
      return obj;
    }

    public void Clear()
    {
      lock (this.mMutex)
      {
        this._Queue.Clear();
        this.mOperationArrivedEvent.Reset();
      }
    }
  }
}
