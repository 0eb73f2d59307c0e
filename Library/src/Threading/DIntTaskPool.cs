/*
 * Holds a FIFO queue of distinct ints paired with a semaphore whose count matches the queue
 * length. Get blocks until some Set has enqueued a value, then takes the oldest one. Set ignores a
 * value that is already waiting, so the same number is never queued twice. Once Get has taken a
 * value, it can be queued again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Library.Threading
{
    /// <summary>
    /// Int型の重複しない値を保持し、Get()で順番に取り出す。
    /// 生成後にSet(0)で0を登録し、非同期でGet()を実行後の後処理にてSet()を実行するなどして、
    /// 次の処理を開始させる際にGet()を実行する。
    /// </summary>
    public class DIntTaskPool : IDisposable
    {
        private Queue<int> _Queue = new Queue<int>();
        /// <summary>
        /// The count starts at 0 and has no practical ceiling. Each enqueue releases it once, and
        /// each Get consumes it once.
        /// </summary>
        private SemaphoreSlim _Sem = new SemaphoreSlim(0, int.MaxValue);

        public DIntTaskPool()
        { }
        #region IDisposable メンバー

        protected virtual void Dispose(bool disposing)
        {
            // A null _Sem marks the pool as already disposed, so a second Dispose returns early.
            if (_Sem == null)
            {
                return;
            }
            _Sem.Dispose();
            _Sem = null;
            _Queue.Clear();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        public int Get()
        {
            // The wait happens outside the lock, so a blocked Get does not stop Set from enqueuing
            // and releasing.
            _Sem.Wait();
            lock (_Queue)
            {
                return _Queue.Dequeue();
            }
        }
        public void Set(int value)
        {
            lock (_Queue)
            {
                // Exists takes the same lock again, and C# locks allow that. For example, calling
                // Set(0) twice leaves the queue holding one 0 and the count at 1.
                if (Exists(value))
                {
                    return;
                }
                _Queue.Enqueue(value);
            }
            _Sem.Release();
        }
        public int Count()
        {
            lock (_Queue)
            {
                return _Queue.Count;
            }
        }
        public bool Exists(int value)
        {
            lock (_Queue)
            {
                return _Queue.Contains(value);
            }
        }
    }
}
