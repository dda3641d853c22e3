/*
 * Wraps one mutable value of type T; the empty constructor leaves it at default.
 */
using UnityEngine;

public class Result<T>
{
    T _val;
    public Result(T val)
    {
        _val = val;
    }

    public Result()
    {
    }

    public T val
    {
        get { return _val; }
        set { _val = value; }
    }
}
