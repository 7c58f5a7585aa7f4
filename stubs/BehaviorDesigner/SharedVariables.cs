// Stand-in for Behavior Designer's shared variables (BehaviorDesigner.Runtime): SharedVariable, SharedVariable<T> and the built-in Shared types.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        public string Name { get; set; }

        public abstract object GetValue();

        public abstract void SetValue(object value);

        // Each behaviour gets its own value, a collection too (a list of points, a dictionary of cooldowns).
        internal SharedVariable Copy()
        {
            SharedVariable copy = (SharedVariable)MemberwiseClone();
            object value = GetValue();
            if (value is System.Collections.ICollection && !(value is Array))
            {
                copy.SetValue(Activator.CreateInstance(value.GetType(), value));
            }
            return copy;
        }

        internal abstract Type ValueType { get; }
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        protected T mValue;

        public T Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public override object GetValue()
        {
            return mValue;
        }

        // Takes a T, or a number of another kind that converts to T (an int into a SharedFloat).
        public override void SetValue(object value)
        {
            if (value == null)
            {
                mValue = default(T);
            }
            else if (value is T t)
            {
                mValue = t;
            }
            else if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)) && !typeof(T).IsEnum)
            {
                mValue = (T)Convert.ChangeType(value, typeof(T));
            }
            else
            {
                mValue = (T)value;
            }
        }

        internal override Type ValueType
        {
            get { return typeof(T); }
        }

        public override string ToString()
        {
            return mValue == null ? "(null)" : mValue.ToString();
        }
    }

    public class SharedInt : SharedVariable<int>
    {
        public static implicit operator SharedInt(int value) { return new SharedInt { mValue = value }; }
    }

    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value) { return new SharedFloat { mValue = value }; }
    }

    /// <summary>
    /// Has no conversion from bool here, unlike Behavior Designer, where a bool can be assigned
    /// straight to a SharedBool.
    /// </summary>
    public class SharedBool : SharedVariable<bool>
    {
    }

    /// <summary>
    /// No conversion from string here, unlike Behavior Designer's SharedString, which takes a
    /// string by assignment.
    /// </summary>
    public class SharedString : SharedVariable<string>
    {
    }

    public class SharedVector3 : SharedVariable<Vector3>
    {
        public static implicit operator SharedVector3(Vector3 value) { return new SharedVector3 { mValue = value }; }
    }

    /// <summary>
    /// No conversion from Transform here, unlike Behavior Designer's, which has one.
    /// </summary>
    public class SharedTransform : SharedVariable<Transform>
    {
    }

    /// <summary>
    /// No conversion from GameObject here, unlike Behavior Designer's, which has one.
    /// </summary>
    public class SharedGameObject : SharedVariable<GameObject>
    {
    }

    // Holds a value of a type that no Shared class is written for.
    internal sealed class SharedAny<T> : SharedVariable<T>
    {
    }

    // Named-variable lists as Behavior, ExternalBehavior and GlobalVariables keep them.
    internal static class Variables
    {
        private static readonly Dictionary<Type, Type> s_sharedTypes = new Dictionary<Type, Type>();

        internal static SharedVariable Find(List<SharedVariable> list, string name)
        {
            foreach (SharedVariable v in list)
            {
                if (v != null && v.Name == name)
                {
                    return v;
                }
            }
            return null;
        }

        internal static void Set(List<SharedVariable> list, string name, SharedVariable item)
        {
            if (item == null)
            {
                return;
            }
            item.Name = name;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null && list[i].Name == name)
                {
                    list[i] = item;
                    return;
                }
            }
            list.Add(item);
        }

        // Sets the named variable's value, first making a variable of the Shared type that holds the value's type if there is none.
        internal static void SetValue(List<SharedVariable> list, string name, object value)
        {
            SharedVariable v = Find(list, name);
            if (v == null)
            {
                if (value == null)
                {
                    return;
                }
                v = (SharedVariable)Activator.CreateInstance(SharedTypeFor(value.GetType()));
                Set(list, name, v);
            }
            v.SetValue(value);
        }

        private static Type SharedTypeFor(Type valueType)
        {
            lock (s_sharedTypes)
            {
                if (s_sharedTypes.TryGetValue(valueType, out Type found))
                {
                    return found;
                }
                Type exact = null, assignable = null;
                foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = asm.GetTypes();
                    }
                    catch (System.Reflection.ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    foreach (Type t in types)
                    {
                        if (t == null || t.IsAbstract || t.ContainsGenericParameters || !typeof(SharedVariable).IsAssignableFrom(t)
                            || t.GetConstructor(Type.EmptyTypes) == null)
                        {
                            continue;
                        }
                        Type held = HeldType(t);
                        if (held == valueType && (exact == null || string.CompareOrdinal(t.FullName, exact.FullName) < 0))
                        {
                            exact = t;
                        }
                        else if (held != null && held.IsAssignableFrom(valueType) && held != typeof(object)
                            && (assignable == null || string.CompareOrdinal(t.FullName, assignable.FullName) < 0))
                        {
                            assignable = t;
                        }
                    }
                }
                found = exact ?? assignable ?? typeof(SharedAny<>).MakeGenericType(valueType);
                s_sharedTypes[valueType] = found;
                return found;
            }
        }

        private static Type HeldType(Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(SharedVariable<>))
                {
                    return t.GetGenericArguments()[0];
                }
            }
            return null;
        }
    }
}
