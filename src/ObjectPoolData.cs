/*
 * Asset holding a list of pool entries for GameObjectPool to merge in; Validate renames each entry
 * that has a prefab to that prefab's IResetable ObjectPoolName.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "NewObjectPoolData")]
public class ObjectPoolData : ScriptableObject {

    public List<GameObjectPool.ObjectPoolEntry> Entries;

    public void Validate()
    {
        if (Entries == null) return;

        for (int i = 0; i < Entries.Count; i++)
        {
            var entry = Entries[i];

            if (entry.Prefab == null) continue;

            entry.Name = entry.Prefab.GetComponent<IResetable>().ObjectPoolName;
        }
    }

}
