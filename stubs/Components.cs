// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken;

        public Transform transform
        {
            get { return go != null ? go.transform : null; }
        }

        public GameObject gameObject
        {
            get { return go; }
        }

        public string tag
        {
            get { return go.tag; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        // Engine hooks: first activation, and copying runtime state that is not in public fields when cloned.
        internal virtual void EngineAwake()
        {
        }

        internal virtual void CopyEngineState(Component original)
        {
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool disabled;
        [NonSerialized] internal bool live;

        public bool enabled
        {
            get { return !disabled; }
            set
            {
                if (value == !disabled)
                {
                    return;
                }
                disabled = !value;
                if (go != null && awoken && !EngineLoop.loading && go.activeInHierarchy)
                {
                    if (value)
                    {
                        EngineLoop.Enable(this);
                    }
                    else
                    {
                        EngineLoop.Disable(this);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return !disabled && !destroyed && go != null && go.activeInHierarchy; }
        }

        internal virtual void EngineEnable()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = EngineLoop.FindMethod(GetType(), methodName, false);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)EngineLoop.Call(method, this, null));
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingFor;
        private int yieldFrame;
        private double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool IsDue()
        {
            if (Time.frameCount <= yieldFrame)
            {
                return false;
            }
            switch (waitingFor)
            {
                case WaitForSeconds _:
                    return Time.timeD >= resumeAt - 1e-6;
                case WaitForSecondsRealtime _:
                    return Time.unscaledTimeD >= resumeAt - 1e-6;
                case Coroutine other:
                    return other.done;
                // Any other yielded value, null included, resumes on the next frame, while Unity
                // times WaitForEndOfFrame and WaitForFixedUpdate by the end of the frame and the
                // physics step instead.
                default:
                    return true;
            }
        }

        // Runs the routine (and nested routines) up to its next yield.
        internal void Resume()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    done = true;
                    EngineLoop.ReportException(e);
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = yielded;
                yieldFrame = Time.frameCount;
                if (yielded is WaitForSeconds scaled)
                {
                    resumeAt = Time.timeD + scaled.seconds;
                }
                else if (yielded is WaitForSecondsRealtime real)
                {
                    resumeAt = Time.unscaledTimeD + real.seconds;
                }
                return;
            }
        }
    }
}
