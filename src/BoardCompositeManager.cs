/*
 * Holds inspector references to board objects and a header; its Start and Update do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardCompositeManager : MonoBehaviour
{
    public List<GameObject> boards;
    public GameObject header;

    void Start()
    {
    }

    void Update()
    {
    }
}
