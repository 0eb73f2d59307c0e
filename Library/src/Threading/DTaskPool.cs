/*
 * Feeds items from producers to consumer threads through an unbounded queue. Set adds an item
 * unless an equal one is already queued, then releases a semaphore. Get blocks with no timeout
 * until the semaphore is released and then dequeues. The semaphore count stays equal to the number
 * of queued items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Library.Threading
{
    /// <summary>
    /// 背景:通过这个线程池实现一个生产者，多个消费者模型
    /// </summary>
    public class DTaskPool<T> : IDisposable where T: class
    {
        private Queue<T> _Queue = new Queue<T>();
        /// <summary>
        /// The count starts at zero, so Get blocks until the first Set.
        /// </summary>
        private SemaphoreSlim  _Sem = new SemaphoreSlim(0, int.MaxValue);

        /// <summary>
        /// 构造函数
        /// </summary>
        public DTaskPool()
        {
        }

        /// <summary>
        /// 释放池中的对象
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_Sem == null)
            {
                return;
            }
            _Sem.Dispose();
            _Sem = null;
            // The queue is cleared after the semaphore is disposed.
            _Queue.Clear();
        }

        /// <summary>
        /// 实现IDisposable接口,显式释放池中的对象，其功能等效Dispose方法
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 线程获取可用对象
        /// </summary>
        /// <returns>队列中的下一个对象，没有可用对象时一直等待</returns>
        public T Get()
        {
            _Sem.Wait();
            lock (_Queue)
            {
               return _Queue.Dequeue();
            }
        }

        /// <summary>
        ///新增任务
        /// </summary>
        public void Set(T value)
        {
            lock (_Queue)
            {
                // Exists takes the same lock again, which a Monitor allows on the same thread. A
                // duplicate returns before Release, so it adds no item and no count.
                if (Exists(value))
                {
                    return;
                }

                _Queue.Enqueue(value);
            }

            //释放一个锁
            _Sem.Release();
        }

        //获取队列中的数据个数
        public int Count()
        {
            lock (_Queue)
            {
              return _Queue.Count;
            }
        }

        public bool Exists(T value)
        {
            lock (_Queue)
            {
                // FirstOrDefault returns null when nothing matches, so a match means some queued
                // item equals value. For example, with queue {a, b}, Set(b) is dropped.
                return _Queue.FirstOrDefault((T f)=> f.Equals(value)) != null;
            }
        }
    }
}
