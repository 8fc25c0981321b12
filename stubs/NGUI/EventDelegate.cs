// Stand-in for NGUI's EventDelegate: a callback, or a method of a MonoBehaviour called by name with Parameter values.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;
        public Type expectedType = typeof(void);
        private object mValue;

        public Parameter() { }

        public Parameter(UnityEngine.Object obj, string field)
        {
            this.obj = obj;
            this.field = field;
        }

        public Parameter(object val)
        {
            mValue = val;
        }

        public object value
        {
            get
            {
                if (mValue != null) return mValue;
                if (ReferenceEquals(obj, null)) return null;
                if (string.IsNullOrEmpty(this.field)) return obj;
                Type type = obj.GetType();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                PropertyInfo prop = type.GetProperty(this.field, flags);
                if (prop != null) return prop.GetValue(obj, null);
                FieldInfo fi = type.GetField(this.field, flags);
                return fi != null ? fi.GetValue(obj) : null;
            }
            set
            {
                mValue = value;
            }
        }
    }

    public delegate void Callback();

    public bool oneShot = false;

    private MonoBehaviour mTarget;
    private string mMethodName;
    private Parameter[] mParameters;
    private Callback mCachedCallback;
    private MethodInfo mMethod;

    public EventDelegate() { }

    public EventDelegate(Callback call)
    {
        Set(call);
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        Set(target, methodName);
    }

    public Parameter[] parameters
    {
        get
        {
            Cache();
            return mParameters;
        }
    }

    private bool isValid
    {
        get { return mCachedCallback != null || (!ReferenceEquals(mTarget, null) && !string.IsNullOrEmpty(mMethodName)); }
    }

    public void Set(Callback call)
    {
        mTarget = call != null ? call.Target as MonoBehaviour : null;
        mMethodName = call != null ? call.Method.Name : null;
        mCachedCallback = call;
        mMethod = null;
        mParameters = null;
    }

    public void Set(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
        mCachedCallback = null;
        mMethod = null;
        mParameters = null;
    }

    private void Cache()
    {
        if (mCachedCallback != null || mMethod != null || ReferenceEquals(mTarget, null) || string.IsNullOrEmpty(mMethodName)) return;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        for (Type type = mTarget.GetType(); type != null && mMethod == null; type = type.BaseType)
            mMethod = type.GetMethod(mMethodName, flags | BindingFlags.DeclaredOnly);
        if (mMethod == null)
        {
            Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
            return;
        }
        ParameterInfo[] infos = mMethod.GetParameters();
        if (infos.Length == 0)
        {
            mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, mMethod);
            mParameters = null;
            return;
        }
        if (mParameters == null || mParameters.Length != infos.Length)
        {
            mParameters = new Parameter[infos.Length];
            for (int i = 0; i < infos.Length; ++i) mParameters[i] = new Parameter();
        }
        for (int i = 0; i < infos.Length; ++i)
            mParameters[i].expectedType = infos[i].ParameterType;
    }

    public bool Execute()
    {
        Cache();
        if (mCachedCallback != null)
        {
            mCachedCallback();
            return true;
        }
        if (mMethod == null) return false;
        object[] args = new object[mParameters.Length];
        for (int i = 0; i < mParameters.Length; ++i) args[i] = mParameters[i].value;
        mMethod.Invoke(mTarget, args);
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        if (obj is Callback callback)
            return callback.Equals(mCachedCallback) || (ReferenceEquals(callback.Target, mTarget) && callback.Method.Name == mMethodName);
        if (obj is EventDelegate del)
        {
            if (mCachedCallback != null && del.mCachedCallback != null) return mCachedCallback.Equals(del.mCachedCallback);
            return ReferenceEquals(mTarget, del.mTarget) && string.Equals(mMethodName, del.mMethodName);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return mMethodName != null ? mMethodName.GetHashCode() : 0;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del == null)
            {
                ++i;
                continue;
            }
            // An exception from a delegate leaves this loop here and skips the rest of the list;
            // NGUI's Execute catches it, logs it and goes on with the next delegate.
            del.Execute();
            if (i >= list.Count) break;
            if (list[i] != del) continue;
            if (del.oneShot)
            {
                list.RemoveAt(i);
                continue;
            }
            ++i;
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate existing in list)
            if (existing != null && existing.Equals(callback)) return existing;
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        Add(list, ev, ev.oneShot);
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null) return;
        foreach (EventDelegate existing in list)
            if (existing != null && existing.Equals(ev)) return;
        // This stub changes and adds ev itself, so the caller's object ends up in the list; NGUI
        // adds a new EventDelegate built from ev's callback or target, method and parameters.
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].Equals(ev))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
