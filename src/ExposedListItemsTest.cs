using Spine;
using UnityEngine;

/// <summary>
/// Iteration benchmark: each frame indexes the ExposedList backing array directly.
/// </summary>
public class ExposedListItemsTest : MonoBehaviour
{
    public ExposedList<ComboDefinition> list = new ExposedList<ComboDefinition>();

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
        // Items can be longer than Count, so the loop is bounded by Count.
        var items = list.Items;
        for (int i = 0; i < list.Count; i++)
        {
            count += items[i].Steps.Count;
        }
    }
}
