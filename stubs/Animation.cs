// Stand-in for the Unity engine (UnityEngine): Animator with a trigger-to-state table, clips with events, state behaviours.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's AnimatorStateInfo, this struct has no members, so state behaviours here
    /// cannot read a state's time, length or name hash from it.
    /// </summary>
    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class AnimationEvent
    {
        public string functionName = "";
        public float time;
        public Object objectReferenceParameter;
        public string stringParameter = "";
        public int intParameter;
        public float floatParameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        private AnimationEvent[] clipEvents = new AnimationEvent[0];

        public AnimationEvent[] events
        {
            // The getter hands out the clip's own array, whereas Unity returns a copy, so changing
            // an element here changes the clip without assigning the array back.
            get { return clipEvents; }
            set { clipEvents = value ?? new AnimationEvent[0]; }
        }

        public void AddEvent(AnimationEvent evt)
        {
            clipEvents = clipEvents.Append(evt).ToArray();
        }
    }

    /// <summary>
    /// Unity controllers are state machines built in the editor with transitions and parameters;
    /// here a controller is only a list of states, each entered by one trigger, and AddState has no
    /// Unity counterpart.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal sealed class State
        {
            public string name;
            public string trigger;
            public AnimationClip clip;
            public StateMachineBehaviour[] behaviours;
        }

        internal readonly List<State> states = new List<State>();
        private AnimationClip[] clips;

        // The clips the host set, or else those of the states in the order they were added.
        public AnimationClip[] animationClips
        {
            get { return clips ?? states.Where(s => s.clip != null).Select(s => s.clip).Distinct().ToArray(); }
            set { clips = value; }
        }

        public void AddState(string name, string trigger, AnimationClip clip, params StateMachineBehaviour[] behaviours)
        {
            states.Add(new State { name = name, trigger = trigger, clip = clip, behaviours = behaviours ?? new StateMachineBehaviour[0] });
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] private readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        [NonSerialized] private readonly HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] private RuntimeAnimatorController.State current;
        [NonSerialized] private float stateTime;

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public int GetInteger(string name)
        {
            return integers.TryGetValue(name, out int value) ? value : 0;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        internal override void CopyEngineState(Component original)
        {
            foreach (KeyValuePair<string, int> pair in ((Animator)original).integers)
            {
                integers[pair.Key] = pair.Value;
            }
        }

        // One frame: take a set trigger the controller maps to a state, then play the current state on.
        internal void Tick(float deltaTime)
        {
            RuntimeAnimatorController controller = runtimeAnimatorController;
            if (controller == null)
            {
                return;
            }
            foreach (RuntimeAnimatorController.State state in controller.states)
            {
                if (state.trigger != null && triggers.Remove(state.trigger))
                {
                    ExitState();
                    current = state;
                    stateTime = 0f;
                    foreach (StateMachineBehaviour behaviour in state.behaviours)
                    {
                        RunBehaviour(() => behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0));
                    }
                    FireEvents(float.NegativeInfinity, 1e-5f);
                    break;
                }
            }
            if (current == null)
            {
                return;
            }
            // A small tolerance keeps summed frame times from missing an event or the end by a rounding error.
            const float tolerance = 1e-5f;
            float length = current.clip != null ? current.clip.length : 0f;
            float previous = stateTime;
            stateTime += deltaTime;
            FireEvents(previous + tolerance, Math.Min(stateTime, length) + tolerance);
            // Once the clip has run its length the state is exited and nothing plays until another
            // trigger, whereas a Unity state keeps looping or holds its last frame until a
            // transition leaves it.
            if (current != null && stateTime + tolerance >= length)
            {
                ExitState();
            }
        }

        private void ExitState()
        {
            RuntimeAnimatorController.State state = current;
            if (state == null)
            {
                return;
            }
            current = null;
            foreach (StateMachineBehaviour behaviour in state.behaviours)
            {
                RunBehaviour(() => behaviour.OnStateExit(this, new AnimatorStateInfo(), 0));
            }
        }

        private static void RunBehaviour(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                EngineLoop.ReportException(e);
            }
        }

        // Events whose time lies in (from, to], read from the clip as it is now.
        private void FireEvents(float from, float to)
        {
            if (current == null || current.clip == null || to <= from)
            {
                return;
            }
            foreach (AnimationEvent evt in current.clip.events)
            {
                if (evt != null && evt.time > from && evt.time <= to)
                {
                    CallEvent(evt);
                }
            }
        }

        private void CallEvent(AnimationEvent evt)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed)
                {
                    continue;
                }
                MethodInfo method = EngineLoop.FindMethod(mb.GetType(), evt.functionName, true);
                if (method == null)
                {
                    continue;
                }
                received = true;
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = parameters.Length == 1 ? new[] { Argument(parameters[0].ParameterType, evt) } : null;
                EngineLoop.Call(method, mb, args);
            }
            if (!received)
            {
                Debug.LogError("AnimationEvent '" + evt.functionName + "' on " + name + " has no receiver!");
            }
        }

        private static object Argument(Type type, AnimationEvent evt)
        {
            if (type == typeof(string))
            {
                return evt.stringParameter;
            }
            if (type == typeof(int))
            {
                return evt.intParameter;
            }
            if (type == typeof(float))
            {
                return evt.floatParameter;
            }
            if (type == typeof(AnimationEvent))
            {
                return evt;
            }
            return type.IsInstanceOfType(evt.objectReferenceParameter) ? evt.objectReferenceParameter : null;
        }
    }
}
