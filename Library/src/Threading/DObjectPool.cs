/*
 * Keeps a fixed number of T instances, all created up front with new T(). A semaphore counts the
 * instances that are free. Get waits on it and then dequeues under a lock on the queue. Set
 * enqueues under the same lock and then releases the semaphore. A waiting timeout can make Get
 * return default(T) instead of blocking. Dispose only releases the semaphore.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Library.Threading {
    public class DObjectPool<T> : IDisposable where T : new() {
        /// <summary>
        /// -1 is passed to SemaphoreSlim.Wait as an infinite wait, so by default Get blocks until
        /// an object is returned.
        /// </summary>
        private int _WaitingTimeout = -1;
        
        private Queue<T> _Queue;
        private SemaphoreSlim _Sem;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="maxCount">池中对象的最大个数</param>
        public DObjectPool(Int32 maxCount) {
            if (maxCount < 1) {
                throw new ArgumentException("MaxCount不能小于1", "maxCount");
            }

            this.MaxCount = maxCount;

            _Queue = new Queue<T>(this.MaxCount);
            // The count starts at maxCount, matching the objects enqueued next, so each successful
            // Wait is backed by one queued object.
            _Sem = new SemaphoreSlim(this.MaxCount);
            for (Int32 i = 0; i < this.MaxCount; i++) {
                _Queue.Enqueue(new T());
            }
        }

        /// <summary>
        /// 带有时间等待的
        /// </summary>
        public DObjectPool(Int32 maxCount, Int32 waitingTimeout)
            : this(maxCount) {
                // This value is in milliseconds: with 500, Get gives up after half a second and
                // returns default(T), which is null for reference types.
                _WaitingTimeout = waitingTimeout;
        }

        /// <summary>
        /// 池中对象的最大个数
        /// </summary>
        public Int32 MaxCount { get; private set; }

        /// <summary>
        /// 等待获取可用对象的超时时间
        /// </summary>
        public Int32 WaitingTimeout {
            get {
                return _WaitingTimeout;
            }
        }

        /// <summary>
        /// 线程获取可用对象
        /// </summary>
        /// <returns>如果超出等待时间则返回Null</returns>
        public T Get() {
            if (!_Sem.Wait(this.WaitingTimeout)) {
                return default(T);
            }

            // The lock is needed because several threads that passed the semaphore together may
            // dequeue at the same time.
            lock (_Queue) {
                return _Queue.Dequeue();
            }
        }

        /// <summary>
        /// 线程归还获取到的对象
        /// </summary>
        /// <param name="value">要被回收的对象</param>
        public void Set(T value) {
            if (value == null) {
                throw new ArgumentNullException("value");
            }

            // The object is enqueued before Release, so a thread woken by Release always finds it
            // in the queue.
            lock (_Queue) {
                _Queue.Enqueue(value);
            }

            _Sem.Release();
        }

        /// <summary>
        /// 获取当前池中可用的对象个数
        /// </summary>
        /// <returns>当前池中可用的对象个数</returns>
        public Int32 GetCount() {
            // The result is only a snapshot and can change as soon as the lock is released.
            lock (_Queue) {
                return _Queue.Count;
            }
        }

        /// <summary>
        /// 释放池中的对象
        /// </summary>
        protected virtual void Dispose(Boolean disposing) {
            // _Sem is set to null on the first call, so a later call returns here.
            if (_Sem == null) {
                return;
            }
            _Sem.Dispose();
            _Sem = null;
        }

        #region IDisposable 成员

        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
