/*
 * On reset, restores the splatter's sprite tint to white, lays it at a 90° X rotation and a 0.3
 * scale, then runs the base reset.
 */
using UnityEngine;

public class ResetBloodSplatter : ResetableMonoBehviour
{

    private SpriteRenderer sprite;

    // Use this for initialization
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    public override void Reset()
    {
        if (sprite != null)
        {
            sprite.color = Color.white;
        }
        transform.eulerAngles = new Vector3(90, 0, 0);
        transform.localScale = new Vector3(0.3f, 0.3f, 1);
        base.Reset();
    }
}
