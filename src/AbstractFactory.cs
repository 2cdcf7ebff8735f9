/*
 * Factory base whose lookups return null until a subclass overrides them; the generic overload
 * casts with as, so a wrong type gives null.
 */
using UnityEngine;

public abstract class AbstractFactory<T, U> where T : class
{
    protected virtual void Filling()
    {
    }

    public virtual T GetObject()
    {
        return null;
    }

    public A GetObject<A>(U value) where A : class => GetObject(value) as A;
    
    public virtual T GetObject(U value)
    {
        return null;
    }
}
