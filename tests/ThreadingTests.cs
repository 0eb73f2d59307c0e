/*
 * Tests the queue, object and thread pools of Library.Threading from the outside. Each test fills
 * or drains a pool and uses short task waits to tell a blocked Get from one that returned. Worker
 * is the thread type run by the thread pool; its static Gate holds runs until released, and Done
 * collects one entry per finished run.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Library.Threading;
using Xunit;

namespace Zalroza.Tests
{
    public class Worker : DThread
    {
        /// <summary>
        /// Each entry joins the run's argument and whether its thread is a background thread, such
        /// as "x@True".
        /// </summary>
        public static readonly ConcurrentQueue<string> Done = new ConcurrentQueue<string>();
        /// <summary>
        /// Starts set, so runs pass straight through. A test that resets it must set it again, or
        /// workers wait without limit.
        /// </summary>
        public static ManualResetEventSlim Gate = new ManualResetEventSlim(true);

        protected override void Run(object argument)
        {
            Gate.Wait();
            Done.Enqueue(argument + "@" + Thread.CurrentThread.IsBackground);
        }
    }

    public class ThreadingTests
    {
        [Fact]
        public void DTaskPool_QueuesDistinctItemsAndBlocksWhenEmpty()
        {
            using (var pool = new DTaskPool<string>())
            {
                pool.Set("a");
                pool.Set("b");
                // A value already queued is not added again, so three Sets leave two items.
                pool.Set("a");
                Assert.Equal(2, pool.Count());
                // Items come out in the order they were first set.
                Assert.Equal("a", pool.Get());
                Assert.Equal("b", pool.Get());

                // The pool is now empty. A 100 ms wait that fails shows that Get blocks, and the
                // Set below releases it.
                var waiting = Task.Run(() => pool.Get());
                Assert.False(waiting.Wait(100));
                pool.Set("c");
                Assert.True(waiting.Wait(5000));
                Assert.Equal("c", waiting.Result);
            }
        }

        [Fact]
        public void DIntTaskPool_QueuesDistinctValuesAndBlocksWhenEmpty()
        {
            using (var pool = new DIntTaskPool())
            {
                // Zero counts as a real value, and its duplicate is dropped the same way as with
                // strings.
                pool.Set(0);
                pool.Set(0);
                pool.Set(5);
                Assert.True(pool.Exists(5));
                Assert.Equal(2, pool.Count());
                Assert.Equal(0, pool.Get());
                Assert.Equal(5, pool.Get());

                var waiting = Task.Run(() => pool.Get());
                Assert.False(waiting.Wait(100));
                pool.Set(7);
                Assert.True(waiting.Wait(5000));
                Assert.Equal(7, waiting.Result);
            }
        }

        [Fact]
        public void DObjectPool_HandsOutUpToMaxAndTimesOut()
        {
            Assert.Throws<ArgumentException>(() => new DObjectPool<object>(0));
            using (var pool = new DObjectPool<Item>(1, 50))
            {
                var first = pool.Get();
                Assert.NotNull(first);
                // With its single object handed out, GetCount reports none left and the next Get
                // returns null rather than blocking.
                Assert.Equal(0, pool.GetCount());
                Assert.Null(pool.Get());
                pool.Set(first);
                Assert.Same(first, pool.Get());
                Assert.Throws<ArgumentNullException>(() => pool.Set(null));
            }
        }

        [Fact]
        public void DThreadPool_RunsWorkAndTakesThreadsBack()
        {
            Worker.Gate.Reset();
            using (var pool = new DThreadPool<Worker>(2))
            {
                var one = pool.Get();
                var two = pool.Get();
                Assert.NotSame(one, two);
                one.Start("x");
                two.Start("y");

                // Both threads are busy behind the gate, so a third Get waits. Once Gate is set
                // and a worker finishes, the pool hands that same thread back.
                var third = Task.Run(() => pool.Get());
                Assert.False(third.Wait(100));
                Worker.Gate.Set();
                Assert.True(third.Wait(5000));
                Assert.True(third.Result == one || third.Result == two);

                third.Result.Start("z");
                // Runs finish in any order, so the entries are sorted ordinally before comparing.
                // SpinUntil gives up after 5 s without throwing, which leaves the assert to fail.
                SpinWait.SpinUntil(() => Worker.Done.Count == 3, 5000);
                Assert.Equal(new[] { "x@True", "y@True", "z@True" }, Sorted(Worker.Done.ToArray()));
            }
        }

        private static string[] Sorted(string[] values)
        {
            Array.Sort(values, StringComparer.Ordinal);
            return values;
        }
    }
}
