// Small working replacement for eDriven.Core's Timer and Event (a framework no registry serves).
// A timer counts its delays in the game's time, driven by an object that lives across loads.
using System.Collections.Generic;
using UnityEngine;

namespace eDriven.Core.Events {
    public class Event {
    }

    public delegate void EventHandler(Event e);
}

namespace eDriven.Core.Util {
    using eDriven.Core.Events;

    public class Timer {
        readonly float delay;
        readonly int repeatCount;
        int currentCount;
        float elapsed;
        internal bool running;

        public event EventHandler Tick;
        public event EventHandler Complete;

        // Every delay (seconds) the count goes up by one and Tick is raised; at repeatCount the
        // timer stops and raises Complete.
        public Timer(float delay, int repeatCount) {
            this.delay = delay;
            this.repeatCount = repeatCount;
        }

        // A running timer is left alone; one that has completed starts over from 0.
        public void Start() {
            if (running)
                return;
            if (currentCount >= repeatCount)
                currentCount = 0;
            elapsed = 0;
            running = true;
            TimerDriver.Add(this);
        }

        // Pauses; the count is kept.
        public void Stop() {
            running = false;
        }

        internal void Advance(float deltaTime) {
            elapsed += deltaTime;
            while (running && elapsed >= delay - 1e-4f) {
                elapsed -= delay;
                currentCount++;
                Tick?.Invoke(new Event());
                if (currentCount == repeatCount) {
                    running = false;
                    Complete?.Invoke(new Event());
                }
            }
        }
    }

    class TimerDriver : MonoBehaviour {
        static TimerDriver driver;
        static readonly List<Timer> timers = new List<Timer>();

        internal static void Add(Timer timer) {
            if (driver == null) {
                var go = new GameObject("eDrivenTimers");
                DontDestroyOnLoad(go);
                driver = go.AddComponent<TimerDriver>();
            }
            if (!timers.Contains(timer))
                timers.Add(timer);
        }

        void Update() {
            foreach (Timer timer in timers.ToArray())
                if (timer.running)
                    timer.Advance(Time.deltaTime);
            timers.RemoveAll(t => !t.running);
        }

        void OnDestroy() {
            timers.Clear();
        }
    }
}
