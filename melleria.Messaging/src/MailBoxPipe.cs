/*
 * Builds an in-process two-way channel from two queues shared crosswise by two private MailBox
 * ends: each end enqueues into one queue and dequeues from the other, giving first-in-first-out
 * delivery in each direction. Each access locks the queue object itself, which is the same lock
 * both ends take. Clear and Dispose only empty the queues, so both ends stay usable afterwards.
 */
using System;
using System.Collections.Generic;

namespace melleria.Messaging
{
    /// <summary>
    /// Two crossed mailboxes: what MailBoxIntern writes, MailBoxExtern reads, and the other way
    /// round. The plug-in side holds the intern end, the device the extern end.
    /// </summary>
    public class MailBoxPipe : IDisposable
    {
        private Queue<MessageBase> mToExtern = new Queue<MessageBase>();
        private Queue<MessageBase> mToIntern = new Queue<MessageBase>();
        private MailBox mMailBoxIntern;
        private MailBox mMailBoxExtern;

        public IMailBox MailBoxIntern { get { return mMailBoxIntern; } }
        public IMailBox MailBoxExtern { get { return mMailBoxExtern; } }

        public MailBoxPipe()
        {
            // Out and In are crossed between the two ends; passing them in the same order to both
            // would make an end read its own messages.
            mMailBoxIntern = new MailBox(mToExtern, mToIntern);
            mMailBoxExtern = new MailBox(mToIntern, mToExtern);
        }

        /// <summary>
        /// Drops every message still waiting in either direction.
        /// </summary>
        public void Clear()
        {
            lock (mToExtern)
                mToExtern.Clear();
            lock (mToIntern)
                mToIntern.Clear();
        }

        public void Dispose()
        {
            Clear();
        }

        private class MailBox : IMailBox
        {
            private Queue<MessageBase> mOut;
            private Queue<MessageBase> mIn;

            public MailBox(Queue<MessageBase> Out, Queue<MessageBase> In)
            {
                mOut = Out;
                mIn = In;
            }

            public bool Write(MessageBase Message)
            {
                // Refusing null keeps a null from Read meaning only that the queue was empty.
                if (Message == null)
                    return false;
                lock (mOut)
                    mOut.Enqueue(Message);
                return true;
            }

            public MessageBase Read()
            {
                lock (mIn)
                    return mIn.Count > 0 ? mIn.Dequeue() : null;
            }

            public bool IsEmpty
            {
                get
                {
                    lock (mIn)
                        return mIn.Count == 0;
                }
            }
        }
    }
}
