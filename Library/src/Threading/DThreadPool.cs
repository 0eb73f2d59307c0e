/*
 * Fixed-size pool of DThread-derived workers that hands them out one at a time. A semaphore counts
 * idle workers and a queue holds them. Get waits until the count is positive and then dequeues
 * under a lock on the pool. When a worker raises ThreadGiveBack, the handler puts it back in the
 * queue and then releases the semaphore. Dispose frees the semaphore and disposes every worker the
 * pool created.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Library.Threading
{
    /// <summary>
    /// DThread线程池
    /// </summary>
    /// <typeparam name="T">DThread类型</typeparam>
    public class DThreadPool<T> : IDisposable
        where T : DThread, new()
    {
        /// <summary>
        /// 线程取得信号量
        /// </summary>
        private SemaphoreSlim _Sem;
        /// <summary>
        /// 线程集合
        /// </summary>
        private List<T> _Threads;
        /// <summary>
        /// 可使用的线程
        /// </summary>
        private Queue<T> _Queue;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="threadCount">启动线程个数</param>
        public DThreadPool(int threadCount)
        {
            // Starts at zero with no practical upper limit; the loop releases once per worker, so
            // the count equals the queue length, for example 4 after building 4 workers.
            _Sem = new SemaphoreSlim(0, Int32.MaxValue);
            _Threads = new List<T>(threadCount);
            _Queue = new Queue<T>();
            for (int i = 0; i < threadCount; i++)
            {
                var thread = new T();
                // This subscription is the only path by which a handed-out worker returns to the
                // queue.
                thread.ThreadGiveBack += T_ThreadGiveBack;
                _Queue.Enqueue(thread);
                _Threads.Add(thread);
                _Sem.Release();//线程退回
            }
        }

        /// <summary>
        /// 归还线程
        /// </summary>
        private void T_ThreadGiveBack(object sender, EventArgs e)//这里多线程的关系
        {
            // Queue<T> is not thread-safe, so Get and this handler share the lock on the pool
            // instance.
            lock (this)
            {
                _Queue.Enqueue((T)sender);
            }
            // Released only after the enqueue, so a waiter woken by this release always finds an
            // item in the queue.
            _Sem.Release();//线程退回
        }

        /// <summary>
        /// 获得线程
        /// </summary>
        /// <returns>可以用于工作的线程</returns>
        public T Get()//返回值只能从数组中返回，不能new出来
        {
            // Blocks for as long as every worker is handed out; with a threadCount of 0, Get never
            // returns.
            _Sem.Wait();//等待线程池改变
            lock (this)
            {
                return _Queue.Dequeue();
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary> 
        protected virtual void Dispose(bool disposing)
        {
            // Each field is set to null after cleanup, so a second Dispose call does nothing.
            if (_Sem != null)
            {
                _Sem.Dispose();
                _Sem = null;
            }
            if (_Threads != null)
            {
                _Threads.ForEach(item =>
                {
                    // Disposes every worker, including any that is currently handed out.
                    item.Dispose();
                });
                _Threads.Clear();
                _Threads = null;
            }
            if (_Queue != null)
            {
                _Queue.Clear();
                _Queue = null;
            }
        }

        /// <summary>
        /// 释放线程的资源
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
