/*
 * Checks the background task runner and the sprite-sheet animation that start relies on. The
 * thread test queues ten numbered tasks and one final signalling task, then checks that the tasks
 * ran in order and never on the test thread. It then kills the runner and checks that a task
 * queued afterwards does not run. The animation test runs as an iterator inside GameRun.Play so
 * that a graphics device exists. It steps a 5 by 4 grid of 10x10 frames with fixed 50 ms updates.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lotus.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using NashRevenge.DXUT.Core;
using Xunit;

namespace AngerManagement2.Tests
{
    /// <summary>The parts that start rests on: the loader thread and the sprite-sheet animation.</summary>
    public class PartsTests
    {
        [Fact]
        public void ManagedThreadRunsItsTasksInOrderOffTheCallerAndStopsWhenKilled()
        {
            ManagedThread loader = new ManagedThread(3);
            List<int> order = new List<int>();
            ConcurrentBag<int> threads = new ConcurrentBag<int>();
            ManualResetEventSlim done = new ManualResetEventSlim();
            for (int i = 0; i < 10; i++)
            {
                // The for loop shares one i across iterations, so each lambda needs its own copy
                // to record its own number.
                int task = i;
                loader.AddTask(new ThreadTask(() =>
                {
                    // A plain List is written from the loader thread without locking, which only
                    // holds up because the tasks run one at a time.
                    order.Add(task);
                    threads.Add(Environment.CurrentManagedThreadId);
                }));
            }
            // This task is queued last, so once the signal is set the ten earlier tasks have run,
            // provided the queue runs first-in first-out as the next assert checks.
            loader.AddTask(new ThreadTask(done.Set));
            Assert.True(done.Wait(5000));
            Assert.Equal(Enumerable.Range(0, 10), order);
            Assert.DoesNotContain(Environment.CurrentManagedThreadId, threads);

            loader.KillImmediately();
            bool ran = false;
            loader.AddTask(new ThreadTask(() => ran = true));
            // The pause gives a loader that is still running time to pick up the task, so ran
            // staying false shows that a killed runner ignores new tasks.
            Thread.Sleep(200);
            Assert.False(ran);
        }

        [Fact]
        public void MovieStepsItsFramesReportsHalfWayAndEndsDone()
        {
            GameRun.Play(g => Movie(g));
        }

        static IEnumerable Movie(GameRun g)
        {
            Texture2D sheet = new Texture2D(g.GraphicsDevice, 50, 40);
            // A 50x40 sheet split into 5 columns and 4 rows gives 20 frames of 10x10.
            MovieInstance movie = new MovieInstance(5, 4, ref sheet, true);
            Assert.True(movie.done);
            movie.Activate(new Vector2(100, 100), 2);
            Assert.False(movie.done);
            // Scale 2 makes a 20x20 rectangle centred on the point: 100 - 20/2 = 90.
            Assert.Equal(new Rectangle(90, 90, 20, 20), movie.destinationRect);
            Assert.Equal(new Rectangle(0, 0, 10, 10), movie.sourceRect);
            movie.interval = 50;
            // The elapsed time equals the interval, so each Update moves exactly one frame.
            GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(50));
            movie.Update(frame);
            Assert.Equal(new Rectangle(10, 0, 10, 10), movie.sourceRect);
            for (int i = 1; i < 6; i++)
                movie.Update(frame);
            // After six updates the frame index is 6, which is column 6 % 5 = 1 and row 6 / 5 = 1,
            // giving source (10, 10).
            Assert.Equal(new Rectangle(10, 10, 10, 10), movie.sourceRect);
            Assert.False(movie.HalfWay);
            for (int i = 6; i < 10; i++)
                movie.Update(frame);
            // After ten updates the movie has reached frame 10 of 20.
            Assert.True(movie.HalfWay);
            for (int i = 10; i < 19; i++)
                movie.Update(frame);
            // After nineteen updates the movie has not finished, and the twentieth update sets
            // done.
            Assert.False(movie.done);
            movie.Update(frame);
            Assert.True(movie.done);
            yield break;
        }
    }
}
