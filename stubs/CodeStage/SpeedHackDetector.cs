// Stand-in for the anti-cheat library's speed hack detector: compares two real clocks on a timer.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace CodeStage.AntiCheat.Detectors {
	/// <summary>
	/// Each StartDetection call gets its own detector: about once a second it reads the monotonic
	/// Stopwatch and the wall clock (DateTime.UtcNow) back to back, and once either has advanced
	/// more than 20% further than the other over the last few seconds, it calls that caller's
	/// callback once and stops. Game time (simulated by the frame loop) is not looked at, so it can
	/// never trip it. The callback runs on a timer thread.
	/// </summary>
	public static class SpeedHackDetector {
		const int windowSamples = 5;		// samples a second apart: a window of about 4 s
		const double minWindowSeconds = 3;
		const double tolerance = 1.2;

		// Timers are kept here so they are not collected while detecting.
		static readonly List<Detector> detectors = new List<Detector>();

		public static void StartDetection(Action callback) {
			var detector = new Detector(callback);
			lock (detectors) {
				detectors.Add(detector);
			}
			detector.timer = new Timer(_ => detector.Check(), null, 1000, 1000);
		}

		class Detector {
			public Timer timer;
			readonly Action callback;
			readonly Queue<(long stopwatchTicks, long utcTicks)> samples = new Queue<(long, long)>();
			bool detected;

			public Detector(Action callback) {
				this.callback = callback;
				samples.Enqueue((Stopwatch.GetTimestamp(), DateTime.UtcNow.Ticks));
			}

			public void Check() {
				lock (this) {
					if (detected) {
						return;
					}
					var now = (stopwatchTicks: Stopwatch.GetTimestamp(), utcTicks: DateTime.UtcNow.Ticks);
					samples.Enqueue(now);
					while (samples.Count > windowSamples) {
						samples.Dequeue();
					}
					var first = samples.Peek();
					double stopwatchSeconds = (now.stopwatchTicks - first.stopwatchTicks) / (double)Stopwatch.Frequency;
					double utcSeconds = (now.utcTicks - first.utcTicks) / (double)TimeSpan.TicksPerSecond;
					if (Math.Max(stopwatchSeconds, utcSeconds) < minWindowSeconds) {
						return;
					}
					if (stopwatchSeconds <= utcSeconds * tolerance && utcSeconds <= stopwatchSeconds * tolerance) {
						return;
					}
					detected = true;
				}
				timer.Dispose();
				lock (detectors) {
					detectors.Remove(this);
				}
				callback();
			}
		}
	}
}
