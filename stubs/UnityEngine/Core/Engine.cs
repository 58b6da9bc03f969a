// Stand-in for Unity's player loop: the lifecycle in Unity's order (Awake/OnEnable on activation, Start before the
// first Update, FixedUpdate, Update, coroutines, LateUpdate, end of frame, Destroy), Time, coroutines and yields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		/// <summary>
		/// Advances only by the dt passed to Step, unscaled, so it is simulated time; Unity reads
		/// the real clock.
		/// </summary>
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public class AsyncOperation : YieldInstruction { public bool isDone; public float progress; }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object wait;
		float until;
		int steppedFrame;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; if (routine != null) stack.Push(routine); else done = true; }

		internal bool Ready(bool endOfFrame)
		{
			if (done) return false;
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || steppedFrame == Engine.Frame) return false;
			if (wait is WaitForSeconds) return Time.time >= until;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			// A yielded WaitForFixedUpdate falls through to here and resumes in the next frame's
			// pass after Update, not after a FixedUpdate as in Unity.
			return true;
		}

		internal void Step()
		{
			steppedFrame = Engine.Frame;
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Engine.Report(e); done = true; return; }
				if (!moved) { stack.Pop(); continue; }
				object cur = top.Current;
				if (cur is IEnumerator) { stack.Push((IEnumerator)cur); continue; }
				wait = cur;
				if (cur is WaitForSeconds) until = Time.time + ((WaitForSeconds)cur).seconds;
				return;
			}
			done = true;
		}
	}

	public static class Engine
	{
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static readonly List<Exception> Exceptions = new List<Exception>();
		internal static readonly HashSet<GameObject> Kept = new HashSet<GameObject>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static List<Action> nextFrame = new List<Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static float fixedTime;
		public static int Frame { get; private set; }

		public static void OnNextFrame(Action a) { nextFrame.Add(a); }

		public static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Exceptions.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}

		static MethodInfo Find(Type t, string name, bool withArg)
		{
			string key = t.FullName + "." + name + withArg;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type b = t; b != null && m == null; b = b.BaseType)
				m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= (withArg ? 1 : 0)).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			return methods[key] = m;
		}

		internal static object Invoke(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Find(b.GetType(), name, arg != null);
			return m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
		}

		// Calls a message method found by name, private ones included; an IEnumerator result runs as a coroutine.
		internal static bool Call(MonoBehaviour b, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = Find(b.GetType(), name, withArg);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
			}
			catch (Exception e) { Report(e); }
			return true;
		}

		internal static void Awaken(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null || m.awoken) return;
			m.awoken = true;
			Call(m, "Awake");
			if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, "OnEnable");
		}

		static IEnumerable<GameObject> ActiveTree(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.children.ToList())
				if (c.gameObject.activeSelf) foreach (GameObject d in ActiveTree(c.gameObject)) yield return d;
		}

		internal static void ActivationChanged(GameObject root, bool nowActive)
		{
			foreach (GameObject g in ActiveTree(root).ToList())
				foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (m.destroyed) continue;
					if (nowActive) { if (!m.awoken) Awaken(m); else if (m.enabled) Call(m, "OnEnable"); }
					else { if (m.awoken && m.enabled) Call(m, "OnDisable"); m.StopAllCoroutines(); }
				}
		}

		internal static void Destroy(Object o, float t) { pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				if (g.activeInHierarchy) ActivationChanged(g, false);
				foreach (Transform c in g.transform.children.ToList()) DestroyNow(c.gameObject);
				foreach (Component c in g.components.ToList()) DestroyNow(c);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				Objects.Remove(g); Kept.Remove(g);
				g.destroyed = true;
				return;
			}
			MonoBehaviour m = o as MonoBehaviour;
			if (m != null && m.awoken)
			{
				if (m.enabled && m.gameObject.activeInHierarchy) { Call(m, "OnDisable"); m.StopAllCoroutines(); }
				Call(m, "OnDestroy");
			}
			Component comp = o as Component;
			if (comp != null && !(comp is Transform && !comp.gameObject.destroyed)) comp.gameObject.components.Remove(comp);
			o.destroyed = true;
		}

		// A level load that is not additive destroys the scene's objects but those kept by DontDestroyOnLoad.
		public static void UnloadScene()
		{
			foreach (GameObject g in Objects.ToList()) if (g.transform.parent == null && !g.isAsset && !Kept.Contains(g)) DestroyNow(g);
			Time.timeSinceLevelLoad = 0;
		}

		public static GameObject NewPrefab(string name)
		{
			GameObject g = new GameObject(name);
			g.isAsset = true;
			return g;
		}

		public static void Reset()
		{
			foreach (GameObject g in Objects.ToList()) if (g.transform.parent == null) DestroyNow(g);
			Objects.Clear(); Kept.Clear(); pendingDestroy.Clear(); nextFrame.Clear(); Exceptions.Clear(); Input.Reset();
			Time.time = Time.realtimeSinceStartup = Time.timeSinceLevelLoad = fixedTime = 0; Time.timeScale = 1f; Time.frameCount = 0;
		}

		static List<MonoBehaviour> Live() { return Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }
		static bool Runs(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy; }

		static void Each(string method, bool startedOnly = true)
		{
			foreach (MonoBehaviour m in Live())
				if (Runs(m) && (m.started || !startedOnly)) Call(m, method);
		}

		static void Coroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour m in Live())
				foreach (Coroutine c in m.coroutines.ToList())
				{
					if (c.Ready(endOfFrame) && !m.destroyed && m.gameObject.activeInHierarchy) c.Step();
					if (c.done) m.coroutines.Remove(c);
				}
		}

		public static void Step(float dt)
		{
			Frame++; Time.frameCount = Frame;
			List<Action> actions = nextFrame; nextFrame = new List<Action>();
			foreach (Action a in actions) try { a(); } catch (Exception e) { Report(e); }
			Time.unscaledDeltaTime = dt; Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime; Time.timeSinceLevelLoad += Time.deltaTime; Time.realtimeSinceStartup += dt;

			for (List<MonoBehaviour> pending; (pending = Live().Where(m => Runs(m) && !m.started).ToList()).Count > 0; )
				foreach (MonoBehaviour m in pending) if (!m.started && Runs(m)) { m.started = true; Call(m, "Start"); }

			float frameDelta = Time.deltaTime;
			// No cap like Unity's Time.maximumDeltaTime: Step(1) at timeScale 1 runs about 50
			// fixed steps of 0.02.
			for (fixedTime += frameDelta; fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0; fixedTime -= Time.fixedDeltaTime)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Rigidbody.StepAll(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;

			Each("Update");
			Coroutines(false);
			Each("LateUpdate");
			Coroutines(true);

			foreach (var p in pendingDestroy.ToList())
				if (p.Value <= Time.time) { pendingDestroy.Remove(p); DestroyNow(p.Key); }
			Input.EndFrame();
		}
	}
}
