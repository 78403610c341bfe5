using Spine;
using UnityEngine;

/// <summary>
/// The same per-frame sum using foreach over Spine's ExposedList, for comparison.
/// </summary>
public class ExposedListTest : MonoBehaviour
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
        foreach (var item in list)
        {
            count += item.Steps.Count;
        }
    }
}
