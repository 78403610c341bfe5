/*
 * Places a randomly chosen pooled splatter sprite flat on the ground under a given position. It
 * then scales it, optionally mirrors it, and darkens or brightens it by a random factor before
 * returning it to the caller. Start and Update are empty, so the spawner does nothing on its own,
 * and all work happens in GetSplatter.
 */
using GameGlobals;
using UnityEngine;
using System.Collections.Generic;

public class BloodSplatterSpawner : MonoBehaviour {
	public List<string> splatterObjectPoolNames;
    public Color32 baseColor;
    public float ColorVMin;
    public float ColorVMax;
    public float sizeMin;
    public float sizeMax;

    public bool RandomYDirection;
    public bool RandomXDirection;

    public GameObject GetSplatter(Vector3 position) {
	    var poolName=splatterObjectPoolNames.PickRandom();
        GameObject go=GameObjectPool.I.GetObjectForType(poolName,false);
        Vector3 groundPosition=new Vector3(position.x, 0.005f, position.z);// On the ground regardless of the enemy position

        go.transform.position=groundPosition;

        float size = Random.Range(sizeMin, sizeMax);
        // The random size multiplies the object's existing scale on all axes.
        var localScale = go.transform.localScale * size;
        // Random.Range with ints excludes the maximum, so it returns 0 or 1 and each enabled flip
        // has a half chance.
        if (RandomXDirection && Random.Range(0, 2) == 1)
            localScale.x = localScale.x * (-1);
        if (RandomYDirection && Random.Range(0, 2) == 1)
            localScale.y = localScale.y * (-1);
        // Only the RGB channels are scaled and alpha is kept. For example, r 200 with factor 0.5
        // gives 100, and the byte cast drops any fraction.
        float vFactor = Random.Range(ColorVMin, ColorVMax);
        Color col = new Color32((byte)(baseColor.r * vFactor),
                                        (byte)(baseColor.g * vFactor), (byte)(baseColor.b * vFactor), baseColor.a);
        go.GetComponent<SpriteRenderer>().color = col;

        go.transform.localScale = localScale;

        return go;
    }

    private void Start() {
    }

    private void Update() {
    }
}
