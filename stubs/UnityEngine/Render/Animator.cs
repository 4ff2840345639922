// Stand-in for UnityEngine's Animator, AnimatorStateInfo, RuntimeAnimatorController, AnimationClip, AnimationEvent
// and StateMachineBehaviour. Nothing is posed: a state plays for its clip's length on game time, goes on to its
// next state at the clip's end, calls its behaviours on enter, update/move and exit, and hands the clip's events
// to the GameObject's scripts (as SendMessage does) when game time passes them.
// Asset form (Resources JSON): {"$type":"RuntimeAnimatorController","states":[{"name":"Idle","clip":"idle",
//   "next":"Walk","behaviours":["Ns.Type"]}],"clips":[{"$file":"idle.json"}]} (the first state is the default) and
// per clip {"$type":"AnimationClip","name":"idle","length":1,"loop":true,"events":[{"time":0.5,"functionName":"F",
//   "stringParameter":"s"}]}.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName = "", stringParameter = "";
    }

    public class AnimationClip : Object
    {
        List<AnimationEvent> events_ = new List<AnimationEvent>();
        /// <summary>
        /// This is a writable field here; in Unity, AnimationClip.length is read-only and comes
        /// from the clip's curves.
        /// </summary>
        public float length;
        public bool loop;
        public AnimationEvent[] events
        {
            get => events_.ToArray();
            set { events_ = new List<AnimationEvent>(value ?? new AnimationEvent[0]); events_.Sort((a, b) => a.time.CompareTo(b.time)); }
        }
        public void AddEvent(AnimationEvent e) { events_.Add(e); events_.Sort((a, b) => a.time.CompareTo(b.time)); }
    }

    public class RuntimeAnimatorController : Object
    {
        [Serializable] public class State
        {
            public string name, clip, next;
            public List<string> behaviours = new List<string>();
        }
        public List<State> states = new List<State>();
        public List<AnimationClip> clips = new List<AnimationClip>();
        public AnimationClip[] animationClips => clips.ToArray();
        internal AnimationClip Clip(State s) => clips.Find(c => c.name == s.clip);
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public int fullPathHash { get; internal set; }
        public float normalizedTime { get; internal set; }
        public bool IsName(string n) => n == name || n == "Base Layer." + name;
    }

    public class Animator : Behaviour
    {
        internal static readonly List<Animator> all = new List<Animator>();
        public Animator() { all.Add(this); }

        RuntimeAnimatorController ctrl;
        [NonSerialized] readonly Dictionary<RuntimeAnimatorController.State, StateMachineBehaviour[]> smbs = new Dictionary<RuntimeAnimatorController.State, StateMachineBehaviour[]>();
        [NonSerialized] RuntimeAnimatorController.State cur, pending;
        [NonSerialized] float time;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => ctrl;
            set { if (ctrl == value) return; ctrl = value; cur = pending = null; smbs.Clear(); }
        }

        // Unity's hash of a name: CRC-32.
        public static int StringToHash(string name)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? (c >> 1) ^ 0xEDB88320 : c >> 1;
            }
            return (int)~c;
        }

        RuntimeAnimatorController.State Find(string name) => ctrl?.states.Find(s => s.name == name || "Base Layer." + s.name == name);

        // Goes to the state (from its start) on the next update.
        public void Play(string stateName)
        {
            var s = Find(stateName);
            if (s == null) Debug.LogWarning("Animator.GotoState: State could not be found");
            else pending = s;
        }


        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            var r = new List<T>();
            if (ctrl != null) foreach (var s in ctrl.states) foreach (var b in Behaviours(s)) if (b is T t) r.Add(t);
            return r.ToArray();
        }

        StateMachineBehaviour[] Behaviours(RuntimeAnimatorController.State s)
        {
            if (smbs.TryGetValue(s, out var a)) return a;
            var l = new List<StateMachineBehaviour>();
            foreach (var n in s.behaviours) l.Add((StateMachineBehaviour)ScriptableObject.CreateInstance(StandIn.AssetFiles.FindType(n)));
            return smbs[s] = l.ToArray();
        }

        AnimatorStateInfo Info(RuntimeAnimatorController.State s)
        {
            float len = ctrl.Clip(s)?.length ?? 0f;
            return new AnimatorStateInfo { name = s.name, fullPathHash = StringToHash("Base Layer." + s.name), normalizedTime = len > 0 ? time / len : 1f };
        }

        // Advances the current state by deltaTime, as the engine does each frame.
        public void Update(float deltaTime)
        {
            if (ctrl == null || ctrl.states.Count == 0) return;
            if (cur == null || pending != null) { Enter(pending ?? ctrl.states[0]); pending = null; return; }
            float prev = time;
            time += deltaTime;
            FireEvents(prev, time);
            if (cur == null || pending != null) return;
            var info = Info(cur);
            var next = info.normalizedTime >= 1f && !(ctrl.Clip(cur)?.loop ?? false) ? Find(cur.next) : null;
            if (next != null) { Enter(next); return; }
            foreach (var b in Behaviours(cur)) { b.OnStateUpdate(this, info, 0); b.OnStateMove(this, info, 0); }
        }

        void Enter(RuntimeAnimatorController.State s)
        {
            if (cur != null) foreach (var b in Behaviours(cur)) b.OnStateExit(this, Info(cur), 0);
            cur = s;
            time = 0;
            foreach (var b in Behaviours(cur)) b.OnStateEnter(this, Info(cur), 0);
            if (cur == s) FireEvents(-1e-5f, 0);
        }

        // Events whose time lies in (from, to], once per pass of a looping clip.
        void FireEvents(float from, float to)
        {
            var clip = ctrl.Clip(cur);
            if (clip == null) return;
            foreach (var e in clip.events)
            {
                int n = clip.loop && clip.length > 0
                    ? (int)Math.Floor((to - e.time) / clip.length) - (int)Math.Floor((from - e.time) / clip.length)
                    : (from < e.time && e.time <= to ? 1 : 0);
                // The string parameter is always sent. Unity instead passes whatever the receiving
                // method takes: nothing, a float, an int, a string, an object reference or the
                // AnimationEvent itself.
                for (int i = 0; i < n; i++) gameObject.SendMessage(e.functionName, e.stringParameter);
            }
        }

        internal static void StepAll(float deltaTime)
        {
            all.RemoveAll(a => a == null);
            foreach (var a in all.ToArray())
                if (a.enabled && a.InScene()) a.Update(deltaTime);
        }
    }
}
