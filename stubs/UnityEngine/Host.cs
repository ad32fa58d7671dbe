// Stand-in for the engine's player loop; Host is no Unity API: it lets the example and the tests
// step the loop, tap the screen and start anew.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject>	objects = new List<GameObject>();
		internal static bool				started;
		internal static double				clock;
		static double						fixedClock;
		static bool							tapPending;
		static List<Routine>				routines = new List<Routine>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		class Routine { public MonoBehaviour owner; public IEnumerator it; public double until; }

		/// <summary>
		/// Drops every object, the clock, the input and the stored settings.
		/// </summary>
		public static void Reset()
		{
			objects.Clear();
			routines.Clear();
			started = tapPending = Input.down = false;
			clock = fixedClock = 0;
			Time.realtimeSinceStartup = Time.deltaTime = 0;
			Application.targetFrameRate = -1;
			PlayerPrefs.prefs.Clear();
			Random.rng = new System.Random(1);
		}

		/// <summary>
		/// The next frame sees a tap on the screen.
		/// </summary>
		public static void Tap() { tapPending = true; }

		public static void Run(float seconds)
		{
			double end = clock + seconds - 1e-6;
			do Step(); while (clock < end);
		}

		/// <summary>
		/// One frame: Start, FixedUpdate as often as the fixed clock needs, Update, coroutines.
		/// </summary>
		public static void Step()
		{
			if (!started) {
				started = true;
				foreach (GameObject g in objects.ToArray())
					if (g.activeInHierarchy) g.Shown(true);
			}
			Input.down = tapPending;
			tapPending = false;
			float dt = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60;
			clock += dt;
			Time.deltaTime = dt;
			Time.realtimeSinceStartup = (float)clock;

			foreach (MonoBehaviour m in Scripts())
				if (!m.started && m.awake) {
					m.started = true;
					Call(m, "Start", null);
				}
			while (fixedClock + Time.fixedDeltaTime <= clock + 1e-6) {
				fixedClock += Time.fixedDeltaTime;
				Each("FixedUpdate");
			}
			Each("Update");

			foreach (Routine r in routines.ToArray()) {
				if (!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (clock >= r.until - 1e-6) Resume(r);
			}
			Input.down = false;
		}

		static MonoBehaviour[] Scripts() { return Object.FindObjectsOfType<MonoBehaviour>(); }

		// Only scripts still active when their turn comes get the message.
		static void Each(string name)
		{
			foreach (MonoBehaviour m in Scripts())
				if (m.started && m.gameObject.activeInHierarchy) Call(m, name, null);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator it)
		{
			Routine r = new Routine { owner = owner, it = it };
			routines.Add(r);
			Resume(r);
		}

		static void Resume(Routine r)
		{
			try {
				if (!r.it.MoveNext()) { routines.Remove(r); return; }
				WaitForSeconds w = r.it.Current as WaitForSeconds;
				r.until = clock + (w != null ? w.seconds : 0.001);
			} catch (Exception e) {
				routines.Remove(r);
				Debug.Log(e);
			}
		}

		/// <summary>
		/// Calls a message on one script when it has one; an exception is logged and the loop goes on.
		/// </summary>
		internal static void Call(Component c, string name, object value)
		{
			Type t = c.GetType();
			MethodInfo m;
			if (!methods.TryGetValue((t, name), out m))
				methods[(t, name)] = m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
		}
	}
}
