/*
 * A listener that does not keep its owner alive: it is only called while the owner, held weakly,
 * still lives (and, for an engine object, is not destroyed).
 */
using System;

public abstract class WeakDelegateBase
{
    private readonly WeakReference owner;

    protected WeakDelegateBase(WeakReference owner)
    {
        this.owner = owner;
    }

    public bool IsAlive
    {
        get
        {
            object target = owner.Target;
            if (target is UnityEngine.Object)
            {
                return (UnityEngine.Object)target != null;
            }
            return target != null;
        }
    }
}

public class WeakDelegate : WeakDelegateBase
{
    private readonly TDelegate callback;

    public WeakDelegate(WeakReference owner, TDelegate callback) : base(owner)
    {
        this.callback = callback;
    }

    public void Invoke()
    {
        callback();
    }
}

public class WeakDelegate<T> : WeakDelegateBase
{
    private readonly TDelegate<T> callback;

    public WeakDelegate(WeakReference owner, TDelegate<T> callback) : base(owner)
    {
        this.callback = callback;
    }

    public void Invoke(T argument)
    {
        callback(argument);
    }
}
