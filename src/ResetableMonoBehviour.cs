/*
 * Base component for pooled objects that supplies the entry name each object returns under. While
 * taken out, an object listens for the pool's scene-unload event and, if it is still active then,
 * returns itself through GameObjectPool.PoolObject. Reset stops the listening, and when no pool
 * exists the object is destroyed instead.
 */
using UnityEngine;
using System;

public abstract class ResetableMonoBehviour : MonoBehaviour, IResetable {

    /// <summary>
    /// Keeps values that were saved under the old field name.
    /// </summary>
    [UnityEngine.Serialization.FormerlySerializedAs("poolObjectName")]
    public string PoolName;

    #region IResetable implementation

    public string ObjectPoolName
    {
        get { return PoolName; }
    }

    #endregion

    protected Action HandleSceneUnloadAction;

    public virtual void Init()
    {
        HandleSceneUnloadAction = HandleSceneUnload;
    }

    public virtual void Reset()
    {
        GameObjectPool.I.AboutToUnloadTheScene.Remove(HandleSceneUnloadAction);
    }

    public virtual void OnTakenFromPool()
    {
        if (HandleSceneUnloadAction == null)
        {
            HandleSceneUnloadAction = HandleSceneUnload;
        }

        GameObjectPool.I.AboutToUnloadTheScene.AddOneTime(HandleSceneUnloadAction);
    }

    public virtual void ReturnToPool()
    {

        // Unity's overloaded == catches a component that has already been destroyed.
        if (this == null) return;
        if (this.gameObject == null) return;

        if (GameObjectPool.I == null)
        {
            Destroy(this.gameObject);
            return;
        }

        GameObjectPool.I.PoolObject (ObjectPoolName, gameObject, this);
    }

    protected void HandleSceneUnload()
    {
        if (this == null) return;
        if (this.gameObject == null) return;
        if (!this.gameObject.activeInHierarchy) return;

        ReturnToPool();
    }
}
