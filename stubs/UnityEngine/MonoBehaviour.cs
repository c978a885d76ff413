// Stand-in of Unity's MonoBehaviour (no engine here): coroutines and messages by name; Engine
// calls Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        internal bool awoken;
        internal bool started;
        internal bool enableCalled;

        /// <summary>
        /// The coroutine is registered and its first step runs even when the object is inactive,
        /// whereas Unity refuses to start a coroutine on an inactive game object.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.MoveNext();
            return c;
        }

        /// <summary>Calls a parameterless message method by name, if the script has one (Engine's life cycle).</summary>
        internal void Call(string methodName)
        {
            MethodInfo m = Find(methodName, 0);
            if (m != null)
                Run(m, null);
        }

        internal void ReceiveMessage(string methodName, object value, bool hasValue)
        {
            MethodInfo m = hasValue ? Find(methodName, 1) : null;
            if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
            {
                Run(m, new[] { value });
                return;
            }
            m = Find(methodName, 0);
            if (m != null)
                Run(m, null);
        }

        private void Run(MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(this, args);
                if (result is IEnumerator)
                    StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Engine.ReportException(e.InnerException);
            }
        }

        private MethodInfo Find(string methodName, int parameters)
        {
            string key = GetType().FullName + ":" + methodName + ":" + parameters;
            MethodInfo[] found;
            if (!methodCache.TryGetValue(key, out found))
            {
                found = new MethodInfo[1];
                for (Type t = GetType(); t != null && t != typeof(MonoBehaviour) && found[0] == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == methodName && m.GetParameters().Length == parameters && !m.IsGenericMethod)
                        {
                            found[0] = m;
                            break;
                        }
                    }
                }
                methodCache[key] = found;
            }
            return found[0];
        }
    }
}
