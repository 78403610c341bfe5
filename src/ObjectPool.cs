using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Generic object pool to avoid allocs. 
/// </summary>
public class ObjectPool<T> where T : class, IResetable, new()
{
    #region Fields

    Stack<T> _objectStack;

    #endregion



    #region Constructors

    /// <summary>
    /// Creates a new instance of the <see cref="ObjectPool{T}" /> class
    /// </summary>
    /// <param name="initialBufferSize">The initial buffer size of the list that  contains the reusable objects.</param>
    public ObjectPool(int initialBufferSize)
    {
        _objectStack = new Stack<T>(initialBufferSize);
    }

    #endregion



    #region Public Methods

    /// <summary>
    /// Returns a new instance if there's no reusable objects in the pool.
    /// </summary>
    /// <returns>The new.</returns>
    public T New()
    {
        if (_objectStack.Count > 0)
        {
            var obj = _objectStack.Pop();
            obj.Reset();
            return obj;
        }

        return new T();
    }

    /// <summary>
    /// Stores the specified object into the object pool.
    /// </summary>
    /// <param name="obj">Object.</param>
    public void Store(T obj)
    {
        _objectStack.Push(obj);
    }

    #endregion
}
