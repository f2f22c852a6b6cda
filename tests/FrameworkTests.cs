/*
 * Exercises the service registry on Kernel, Promise<T> and the three kinds of signal. Each test
 * starts from World.Fresh, records callbacks into a list and compares the whole list in one
 * assertion. The Kernel test takes a service through registration, lookup and removal, and checks
 * the promise that WhenService hands out while the service is absent. The other tests pin down
 * dispatch order, one-shot and self-removing listeners, late listeners on settled promises, and
 * how a consuming ConsumableSignal listener stops the listeners after it.
 */
using System;
using System.Collections.Generic;
using Fragment.Core;
using Fragment.Core.Promises;
using Fragment.Core.Services;
using Fragment.Core.Signals;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FrameworkTests
    {
        /// <summary>
        /// Empty service type used only as a registry key.
        /// </summary>
        private class Svc : IService
        {
        }

        [Fact]
        public void Kernel_Services()
        {
            World.Fresh();
            // A Kernel instance has to exist: once the end of this test clears the static
            // _instance, RegisterService throws.
            new GameObject("k").AddComponent<Kernel>();
            var s = new Svc();
            // Registering null throws, and so does registering a second, different instance of a
            // type that is already registered.
            Assert.ThrowsAny<Exception>(() => Kernel.RegisterService<Svc>(null));
            Kernel.RegisterService(s);
            Assert.ThrowsAny<Exception>(() => Kernel.RegisterService(new Svc()));
            Assert.Same(s, Kernel.Service<Svc>());
            // TryGetService hands out the registered instance; IfService returns true after
            // running its callback, which sets f to null to prove that it ran.
            Assert.True(Kernel.TryGetService(out Svc f) && f == s);
            Assert.True(Kernel.IfService<Svc>(x => f = null) && f == null);
            // Removing an instance that was never registered returns false and logs a warning
            // containing "not registered".
            Assert.False(Kernel.UnregisterService(new Svc()));
            Assert.True(World.Logged(LogType.Warning, "not registered"));
            Kernel.UnregisterService(s);
            // After removal both lookups return false.
            Assert.False(Kernel.TryGetService(out f) || Kernel.IfService<Svc>(x => { }));
            // While Svc is absent, WhenService returns the same pending promise on each call.
            // Registering resolves it, so the earlier Then receives s. A Then on the promise
            // obtained after registration runs at once, giving got = [s, s].
            Promise<Svc> p = Kernel.WhenService<Svc>();
            Assert.Same(p, Kernel.WhenService<Svc>());
            var got = new List<Svc>();
            p.Then(got.Add);
            Kernel.RegisterService(s);
            Kernel.WhenService<Svc>().Then(got.Add);
            Assert.Equal(new[] { s, s }, got);
            Assert.True(Kernel.UnregisterService(s));
            // Unregistering again makes WhenService hand out a pending promise.
            Assert.Equal(BasePromise.PromiseState.Pending, Kernel.WhenService<Svc>().State);
            // Clears Kernel's private static _instance by reflection, so the static API has no
            // kernel to register on and must throw.
            typeof(Kernel).GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            Assert.ThrowsAny<Exception>(() => Kernel.RegisterService(s));
        }

        [Fact]
        public void Promises()
        {
            World.Fresh();
            var p = new Promise<int>();
            var got = new List<int>();
            // Then and Finally run on the first Dispatch, and the second Dispatch(2) is ignored.
            // Listeners added after resolution run immediately with the stored 1, so the list
            // reads 1, 0, 1, 0.
            p.Then(got.Add).Finally(() => got.Add(0));
            p.Dispatch(1);
            p.Dispatch(2);
            p.Then(got.Add).Finally(() => got.Add(0));
            Assert.Equal(new[] { 1, 0, 1, 0 }, got);
            p = new Promise<int>();
            var log = new List<string>();
            Action<int> then = v => log.Add("?");
            // RemoveListener takes the same delegate that was given to Then; together with the two
            // bulk removals it leaves no listeners, so none of the "?" entries may appear.
            p.Then(then).Progress(f => log.Add("?")).Fail(e => log.Add("?"));
            p.RemoveListener(then);
            p.RemoveProgressListeners();
            p.RemoveFailListeners();
            Assert.Equal(0, p.ListenerCount());
            // Progress logs "p1", and the failure runs Fail then Finally ("x", "f"). Fail and
            // Finally added after the failure run at once ("x", "f"). The later Dispatch(1) and
            // Then add nothing.
            p.Progress(f => log.Add("p" + f)).Fail(e => log.Add(e.Message)).Finally(() => log.Add("f"));
            p.ReportProgress(1);
            p.ReportFail(new Exception("x"));
            p.Fail(e => log.Add(e.Message)).Finally(() => log.Add("f"));
            p.Dispatch(1);
            p.Then(then);
            Assert.Equal(new[] { "p1", "x", "f", "x", "f" }, log);
        }

        [Fact]
        public void Signals_Dispatch()
        {
            World.Fresh();
            var log = new List<string>();
            var s0 = new Signal();
            var s1 = new Signal<int>();
            var s3 = new Signal<int, string, bool>();
            Action self = null;
            // Removes itself while being dispatched, so it runs only on the first Dispatch of s0,
            // and the removal must not disturb the other listener in that same dispatch.
            self = () =>
            {
                log.Add("a");
                s0.RemoveListener(self);
            };
            s0.AddListener(self);
            // The AddOnce listener receives the signal and its argument array, which is empty for
            // a parameterless Signal, hence "once0"; it also runs only once.
            s0.AddOnce((s, args) => log.Add("once" + args.Length));
            s1.AddListener(v => log.Add("v" + v));
            // A Signal<int> calls the typed listener and the (signal, args) listener in the order
            // they were added, with args[0] holding 2.
            s1.AddListener((s, args) => log.Add("base" + args[0]));
            s3.AddListener((x, y, z) => log.Add($"{x}{y}{z}"));
            s0.Dispatch();
            s0.Dispatch();
            s1.Dispatch(2);
            // The bool argument formats as "True" in the interpolated string, giving "1bTrue".
            s3.Dispatch(1, "b", true);
            Assert.Equal(new[] { "a", "once0", "v2", "base2", "1bTrue" }, log);
        }

        [Fact]
        public void ConsumableSignal_Priority()
        {
            World.Fresh();
            var s = new ConsumableSignal();
            var log = new List<int>();
            // Rec builds a listener that logs n and returns consume; true means the listener
            // consumes the dispatch.
            Func<bool> Rec(int n, bool consume = false) => () =>
            {
                log.Add(n);
                return consume;
            };
            Func<bool> consumer = Rec(3, true);
            // Listeners run by ascending priority number, with ties in the order added: 1, then 2,
            // then 3. Listener 3 consumes, so Dispatch returns true and both the priority 9
            // listener and the plain listener are skipped.
            s.AddListener(consumer, 3);
            s.AddListener(Rec(1), 1);
            s.AddListener(Rec(2), 1);
            s.AddListener(Rec(9), 9);
            // A (signal, args) listener added without a priority runs after priority 9 and,
            // returning nothing, cannot consume.
            s.AddListener((signal, args) => log.Add(0));
            Assert.True(s.Dispatch());
            s.RemoveListener(consumer);
            // With the consumer removed, every listener runs (1, 2, 9, 0), and Dispatch returns
            // false because none consumed.
            Assert.False(s.Dispatch());
            Assert.Equal(new[] { 1, 2, 3, 1, 2, 9, 0 }, log);
        }
    }
}
