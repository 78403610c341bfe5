using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Baseline: the same per-frame sum using foreach over a standard List&lt;T&gt;.
/// </summary>
public class ListTest : MonoBehaviour
{
    public List<ComboDefinition> list = new List<ComboDefinition>();

    public int Items = 10000;

    // Start is called before the first frame update
    void Start()
    {
        list.Add(new ComboDefinition());
    }

    // Update is called once per frame
    void Update()
    {
        int count = 0;
        foreach (var item in list)
        {
            count += item.Steps.Count;
        }
    }
}
