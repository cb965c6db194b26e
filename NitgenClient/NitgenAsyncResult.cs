/*
 * An IAsyncResult that carries one result of type T and a manual-reset event; the producer sets
 * Result and then sets IsCompleted to true, and any reader of Result blocks until that happens. It
 * never reports synchronous completion.
 */
namespace NitgenClient
{
    using System;
    using System.Threading;

    public class NitgenAsyncResult<T> : IAsyncResult
    {
        private readonly ManualResetEvent completed = new ManualResetEvent(false);
        private T result;

        public NitgenAsyncResult(object asyncState)
        {
            AsyncState = asyncState;
        }

        public object AsyncState { get; private set; }

        public WaitHandle AsyncWaitHandle
        {
            get { return completed; }
        }

        public bool CompletedSynchronously
        {
            get { return false; }
        }

        //Mono's WCF calls the End method as soon as Begin returns, so Result waits for IsCompleted
        public bool IsCompleted
        {
            // WaitOne(0) tests the event without blocking.
            get { return completed.WaitOne(0); }
            set
            {
                if (value)
                {
                    completed.Set();
                }
                else
                {
                    completed.Reset();
                }
            }
        }

        public T Result
        {
            get
            {
                // Blocks with no time limit until IsCompleted is set; Result must be assigned
                // before that, since a woken waiter reads the field at once and would otherwise
                // get the default of T.
                completed.WaitOne();
                return result;
            }
            set { result = value; }
        }
    }
}
