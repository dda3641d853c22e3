// Stand-in for the Unity engine (UnityEngine): the Animator with placeholder controllers. A controller names its states
// (length, loop, the StateMachineBehaviours on them, the state that follows, an action when the state has played its
// length) and trigger transitions; the Animator holds its parameters and the state played, and ticks after Update.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A placeholder controller. The host declares states (the first is the default) and transitions:
	/// new RuntimeAnimatorController("Cat").AddState("Idle", 1, true, null, null, behaviour).AddTransition("Idle", "Go", "Walk").</summary>
	public class RuntimeAnimatorController : Object
	{
		public class State
		{
			public string name;
			public float length = 1;
			public bool loop;
			public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
			/// <summary>The state entered once a non-looping state has played its length (null: it stays).</summary>
			public string next;
			/// <summary>Raised each time the state has played its length (animation events at the clip's end).</summary>
			public Action<Animator> onEnd;
		}
		/// <summary>From a state (null: any) to another when the trigger is set (null: when the state has played its
		/// length), and, if intParameter is named, that integer parameter equals intValue.</summary>
		public class Transition { public string from, trigger, to, intParameter; public int intValue; }

		public List<State> states = new List<State>();
		public List<Transition> transitions = new List<Transition>();

		public RuntimeAnimatorController() : this("Controller") { }
		public RuntimeAnimatorController(string name) { this.name = name; }
		public RuntimeAnimatorController AddState(string name, float length = 1, bool loop = false, string next = null, Action<Animator> onEnd = null, params StateMachineBehaviour[] behaviours)
		{
			states.Add(new State { name = name, length = length, loop = loop, next = next, onEnd = onEnd, behaviours = behaviours });
			return this;
		}
		public RuntimeAnimatorController AddTransition(string from, string trigger, string to, string intParameter = null, int intValue = 0)
		{
			transitions.Add(new Transition { from = from, trigger = trigger, to = to, intParameter = intParameter, intValue = intValue });
			return this;
		}
		/// <summary>The controller whose states are played (an override controller plays its base's states).</summary>
		internal virtual RuntimeAnimatorController Source { get { return this; } }
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public AnimatorOverrideController() { }
		public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
		internal override RuntimeAnimatorController Source { get { return states.Count == 0 && runtimeAnimatorController != null ? runtimeAnimatorController.Source : this; } }
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		public float normalizedTime { get; internal set; }
		public bool IsName(string n) { return name != null && (n == name || n == "Base Layer." + name); }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour
	{
		/// <summary>What one Animator plays; Instantiate gives the copy its own.</summary>
		class Playing : ICloneForInstantiate
		{
			public RuntimeAnimatorController bound;
			public Dictionary<StateMachineBehaviour, StateMachineBehaviour> behaviours = new Dictionary<StateMachineBehaviour, StateMachineBehaviour>();
			public RuntimeAnimatorController.State state, pending;
			public float time, pendingTime;
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public HashSet<string> triggers = new HashSet<string>();
			public int lastFrame = -1;
			public object CloneFor(Func<Object, Object> remap) { return new Playing { ints = new Dictionary<string, int>(ints), triggers = new HashSet<string>(triggers) }; }
		}

		static readonly Dictionary<int, string> names = new Dictionary<int, string>();
		static Animator() { Engine.AfterUpdate += TickAll; }

		Playing p = new Playing();
		RuntimeAnimatorController controller;
		public float speed = 1;
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set { if (value == controller) return; controller = value; p.bound = null; p.state = p.pending = null; }
		}

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			names[(int)h] = name;
			return (int)h;
		}

		public void SetTrigger(string name) { p.triggers.Add(name); }
		public void SetInteger(string name, int value) { p.ints[name] = value; }
		public int GetInteger(string name) { int v; return p.ints.TryGetValue(name, out v) ? v : 0; }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		/// <summary>
		/// The layer argument is ignored because this stub plays a single layer, while Unity plays
		/// the state on the given layer (or, at -1, on the first layer that holds it).
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime = float.NegativeInfinity)
		{
			if (stateName.StartsWith("Base Layer.")) stateName = stateName.Substring(11);
			// A name the controller lacks gives a bare state of default length here, unlike Unity,
			// which logs a warning that the state could not be found and keeps playing the current
			// state.
			RuntimeAnimatorController.State s = Find(stateName) ?? new RuntimeAnimatorController.State { name = stateName };
			RuntimeAnimatorController.State now = p.pending ?? p.state;
			if (float.IsNegativeInfinity(normalizedTime) && now != null && now.name == stateName) return;
			p.pending = s;
			p.pendingTime = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime;
		}
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			string n;
			RuntimeAnimatorController.State s = controller == null ? null : controller.Source.states.FirstOrDefault(x => StringToHash(x.name) == stateNameHash);
			if (s != null) Play(s.name, layer, normalizedTime);
			else if (names.TryGetValue(stateNameHash, out n)) Play(n, layer, normalizedTime);
			else Debug.LogWarning("Animator.GotoState: State could not be found");
		}

		/// <summary>
		/// layerIndex is ignored in this stub, which keeps one layer, while Unity reads the state
		/// of the layer asked for.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return p.state == null ? new AnimatorStateInfo() : new AnimatorStateInfo { name = p.state.name, normalizedTime = p.time };
		}

		RuntimeAnimatorController.State Find(string name)
		{
			return controller == null || name == null ? null : controller.Source.states.FirstOrDefault(s => s.name == name);
		}

		static void TickAll()
		{
			foreach (Animator a in Engine.FindObjects(typeof(Animator)).Cast<Animator>().ToArray())
				if (a.isActiveAndEnabled)
					try { a.Tick(Time.deltaTime); } catch (Exception e) { Engine.LogException(e); }
		}

		void Tick(float dt)
		{
			RuntimeAnimatorController src = controller == null ? null : controller.Source;
			bool wasOff = p.lastFrame >= 0 && p.lastFrame != Time.frameCount - 1;
			p.lastFrame = Time.frameCount;
			if (src != null && p.bound != src) Bind(src);
			else if (wasOff && p.pending == null && src != null && src.states.Count > 0)
			{
				p.state = null;
				p.pending = src.states[0];
				p.pendingTime = 0;
			}
			// a state played from the behaviours of this change is entered on the next tick
			if (p.pending != null) { RuntimeAnimatorController.State next = p.pending; p.pending = null; Enter(next, p.pendingTime); return; }
			if (p.state == null) return;
			if (src != null)
				foreach (RuntimeAnimatorController.Transition t in src.transitions)
					if (t.trigger != null && p.triggers.Contains(t.trigger) && Matches(t))
					{
						p.triggers.Remove(t.trigger);
						Enter(Find(t.to), 0);
						return;
					}
			RuntimeAnimatorController.State s = p.state;
			float before = p.time;
			p.time += s.length > 0 ? dt * speed / s.length : 1;
			foreach (StateMachineBehaviour b in Behaviours(s)) b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
			if (p.state != s) return;
			bool ended = s.loop ? Math.Floor(p.time) > Math.Floor(before) : before < 1 && p.time >= 1;
			if (!ended) return;
			if (s.onEnd != null) s.onEnd(this);
			if (s.loop || p.state != s || p.pending != null) return;
			RuntimeAnimatorController.Transition exit = src == null ? null : src.transitions.FirstOrDefault(t => t.trigger == null && Matches(t));
			string to = exit != null ? exit.to : s.next;
			if (to != null) Enter(Find(to) ?? new RuntimeAnimatorController.State { name = to }, 0);
		}

		bool Matches(RuntimeAnimatorController.Transition t)
		{
			return (t.from == null || t.from == p.state.name) && (t.intParameter == null || GetInteger(t.intParameter) == t.intValue);
		}

		/// <summary>Each Animator gets its own copies of the controller's StateMachineBehaviours, woken (Awake) here.</summary>
		void Bind(RuntimeAnimatorController src)
		{
			p.bound = src;
			p.behaviours.Clear();
			foreach (StateMachineBehaviour proto in src.states.SelectMany(s => s.behaviours).Distinct())
			{
				StateMachineBehaviour b = Instantiate(proto);
				b.name = proto.name;
				p.behaviours[proto] = b;
				System.Reflection.MethodInfo awake = Engine.FindMethod(b.GetType(), "Awake");
				if (awake != null && awake.GetParameters().Length == 0)
					try { awake.Invoke(b, null); } catch (System.Reflection.TargetInvocationException e) { Engine.LogException(e.InnerException); }
			}
			if (p.pending == null && src.states.Count > 0) { p.pending = src.states[0]; p.pendingTime = 0; }
		}

		IEnumerable<StateMachineBehaviour> Behaviours(RuntimeAnimatorController.State s)
		{
			foreach (StateMachineBehaviour proto in s.behaviours)
			{
				StateMachineBehaviour b;
				if (proto != null && p.behaviours.TryGetValue(proto, out b)) yield return b;
			}
		}

		void Enter(RuntimeAnimatorController.State s, float time)
		{
			if (s == null) return;
			RuntimeAnimatorController.State old = p.state;
			if (old != null) foreach (StateMachineBehaviour b in Behaviours(old).ToArray()) b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
			p.state = s;
			p.time = time;
			foreach (StateMachineBehaviour b in Behaviours(s).ToArray()) { if (p.state != s) return; b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0); }
		}
	}
}
