using System;
using System.Collections.Generic;
using System.Threading;

namespace melleria.Os32PlugIns
{
    /// =============================================================================
    /// <summary>
    /// Inter-Thread Communication item.
    /// </summary>
    public class Scheduler : ISchedulerInPut, ISchedulerOutPut, IDisposable
    {
        string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
        }

        bool _IsBusy;
        public bool IsBusy
        {
            get
            {
                return _IsBusy;
            }
        }

        SchedulerQueue _SchedulerQueue;

        /// <summary>
        /// Write a new element into the queue.
        /// </summary>
        /// <param name="Operation">New element to be written.</param>
        public bool Add(IBaseOperation Operation)
        {
            // Only one operation is pending at a time; while busy, the new operation is not
            // queued. The result is the busy state after the call, so a null operation gives
            // false.
            if (!_IsBusy)
            {
                _IsBusy = _SchedulerQueue.Write(Operation);    
            }
            return _IsBusy;
        }

        public IBaseOperation GetOperation(Int32 WaitTime)
        {
            IBaseOperation Operation = null;
            // The queue is read only after an Add has succeeded. Busy is cleared even when the
            // wait times out and null is returned.
            if (_IsBusy)
            {
                Operation = _SchedulerQueue.Read(WaitTime);
                _IsBusy = false;
            }
            return Operation;
        }

        public void Clear()
        {
            _SchedulerQueue.Clear();
            _IsBusy = false;
        }

        /// <summary>
        /// Used to determine whether the Dispose method has been called.
        /// </summary>
        private bool _disposed = false;

        #region construction/destruction
        /// <summary>
        /// default constructor.
        /// </summary>
        public Scheduler()
        {
            InitData(this.GetType().Name);
        }

        public Scheduler(String Name)
        {
            InitData(Name);
        }

        private void InitData(String Name)
        {
            _Name = Name;
            _IsBusy = false;
            // The queue takes the scheduler's name.
            _SchedulerQueue = new SchedulerQueue(_Name);
        }

        /// <summary>
        /// destructor.
        /// </summary>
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
        /// Implementation of dispose pattern.
        /// </summary>
        /// <param name="disposing">true = normale Behandlung,
        /// false = Destrucktor - Bereinigung </param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops.
            if(!this._disposed)
            {
                if(disposing)
                {
                    // managed resources should be disposed here
                    if (_SchedulerQueue != null)
                    {
                        _SchedulerQueue.Dispose();
                    }

                }

                // unmanaged resources should be released here
                _SchedulerQueue = null;

                // mark current instance as disposed
                this._disposed = true;
            }
        }
        #endregion

        /// =============================================================================
        /// <summary>
        /// Helper class to create a synchronized queue.
        /// This queue is a FIFO list of Scheduler - elements.
        /// </summary>
        internal class SchedulerQueue : IDisposable
        {
            string _Name;
            public string Name
            {
                get
                {
                    return _Name;
                }
            }

            /// <summary>
            /// holds the filling-level of the queue.
            /// </summary>
            public int Count
            {
                get
                {
                    return this._SchedulerQueue.Count;
                }
            }

            /// <summary>
            /// indicates whether theres any data in the queue.
            /// </summary>
            public bool IsEmpty
            {
                get
                {
                    if (this._SchedulerQueue.Count > 0)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            /// <summary>
            /// holds the queue.
            /// </summary>
            private Queue<IBaseOperation> _SchedulerQueue = new Queue<IBaseOperation>();

            /// <summary>
            /// synchronisation object.
            /// </summary>
            private object _Mutex = new object();

            /// <summary>
            /// flagging event used to flag now data is available.
            /// </summary>
            private ManualResetEvent _OperationArrivedEvent = new ManualResetEvent(false);

            #region construction/destruction

            /// <summary>
            /// Used to determine whether the Dispose method has been called.
            /// </summary>
            private bool _disposed = false;

            /// <summary>
            /// default constructor.
            /// </summary>
            public SchedulerQueue()
            {
                InitData(this.GetType().Name);
            }

            public SchedulerQueue(String Name)
            {
                InitData(Name);
            }

            private void InitData(String Name)
            {
                this._Name = Name;

            }


            /// <summary>
            /// destructor.
            /// </summary>
            ~SchedulerQueue()
            {
                this.Dispose();
            }


            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Implementation of dispose pattern.
            /// </summary>
            /// <param name="disposing">true: safe to free managed resources</param>
            protected virtual void Dispose(bool disposing)
            {
                if(!this._disposed)
                {
                    if(disposing)
                    {
                        // managed resources should be disposed here

                        this._SchedulerQueue.Clear();
                        // After Dispose the queue and event are null, so Write, Read and Clear
                        // must not be called afterwards.
                        this._OperationArrivedEvent.Dispose();
                    }

                    // unmanaged resources should be released here
                    this._SchedulerQueue = null;
                    this._OperationArrivedEvent = null;

                    // mark current instance as disposed
                    this._disposed = true;
                }
            }
            #endregion


            #region Methods


            /// <summary>
            /// write a new object into the queue as soon as the synchronisation object is available.
            /// </summary>
            /// <param name="Operation">data that is to be written into the queue.</param>
            public bool Write(IBaseOperation Operation)
            {
                // A null operation is not queued and gives false, which keeps the Scheduler not
                // busy.
                if(Operation != null)
                {
                    lock (this._Mutex)
                    {
                        // enqueue new data item
                        this._SchedulerQueue.Enqueue(Operation);

                        // flag new data availability
                        this._OperationArrivedEvent.Set();
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// read data from the queue - waits until some data is available.
            /// </summary>
            public IBaseOperation Read()
            {
                IBaseOperation Operation = null;

                // wait until data is available
                if (this._SchedulerQueue.Count == 0)
                {
                    // With no timeout the reader blocks until Write sets the event.
                    this._OperationArrivedEvent.WaitOne();
                }

                // return queued dataitem
                lock (this._Mutex)
                {
                    Operation = this._SchedulerQueue.Dequeue();
                    // The event is manual-reset and is cleared after every dequeue, even when
                    // items remain. Later reads rely on the Count check to find those items.
                    this._OperationArrivedEvent.Reset();
                }

                return Operation;
            }

            public IBaseOperation Read(int WaitTime)
            {
                IBaseOperation Operation = null;
                // Zero or negative wait times become -1, which WaitOne treats as infinite. For
                // example, Read(0) blocks until an item arrives.
                if (WaitTime < 1) WaitTime = -1;
                // Count is checked first, so items already queued are taken without waiting even
                // though an earlier read reset the event.
                if (( this._SchedulerQueue.Count > 0  )  ||  ( this._OperationArrivedEvent.WaitOne(WaitTime) ) )
                {
                    lock (this._Mutex)
                    {
                        Operation = this._SchedulerQueue.Dequeue();
                        this._OperationArrivedEvent.Reset();
                    }
                }
                return Operation;
            }

            public void Clear()
            {
                lock (this._Mutex)
                {
                    // The event is reset under the same lock as the clear, so it does not stay
                    // signalled for an empty queue.
                    this._SchedulerQueue.Clear();
                    this._OperationArrivedEvent.Reset();
                }
            }

            #endregion

        }

    }

}
