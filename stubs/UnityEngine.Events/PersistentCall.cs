// Stand-in for a UnityEvent's persistent call (what a scene file keeps for a button's onClick): a target object,
// a method name and, optionally, a fixed argument. Plain serializable data, so Instantiate copies it and re-points
// the target at the clone when the target lies inside the cloned hierarchy.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        /// <summary>True when the call passes the fixed argument below instead of the event's own argument.</summary>
        public bool hasArgument;
        /// <summary>The fixed argument (int, float, string, bool or an Object), as the inspector sets it.</summary>
        public object argument;

        [NonSerialized] MethodInfo m_Method;
        [NonSerialized] Type m_MethodFor;

        /// <summary>Finds the method on the target: one parameter when an argument is passed, else none
        /// (or one that takes the event's argument).</summary>
        internal MethodInfo Resolve(Type eventArg)
        {
            Type t = target.GetType();
            if (m_Method != null && m_MethodFor == t) return m_Method;
            m_Method = Find(t, methodName, hasArgument, hasArgument ? argument?.GetType() : eventArg);
            m_MethodFor = t;
            return m_Method;
        }

        internal static MethodInfo Find(Type type, string name, bool hasArgument, Type argType)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo[] methods = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name).ToArray();
                MethodInfo one = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && Accepts(m.GetParameters()[0].ParameterType, argType));
                MethodInfo none = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (hasArgument && one != null) return one;
                if (!hasArgument && argType != null && one != null) return one;
                if (!hasArgument && none != null) return none;
            }
            return null;
        }

        static bool Accepts(Type parameter, Type arg)
        {
            if (arg == null) return !parameter.IsValueType;
            if (parameter.IsAssignableFrom(arg)) return true;
            // The inspector stores numbers loosely: an int argument may feed a float parameter.
            return parameter == typeof(float) && (arg == typeof(int) || arg == typeof(double));
        }

        internal void Invoke(object[] eventArgs, Type eventArgType)
        {
            if (target == null) return; // a missing or destroyed target: Unity skips the call
            MethodInfo m = Resolve(eventArgType);
            if (m == null)
            {
                Debug.LogError("Invalid persistent call: " + target.GetType().Name + "." + methodName);
                return;
            }
            object[] args = null;
            if (m.GetParameters().Length == 1)
            {
                object a = hasArgument ? argument : eventArgs[0];
                if (a != null && m.GetParameters()[0].ParameterType == typeof(float) && !(a is float)) a = Convert.ToSingle(a);
                args = new[] { a };
            }
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}
