using UnityEngine;

/// <summary>
/// Picks one of three sprites from the ceiling of x, then disables itself. Multiples of 3 get 1,
/// even numbers that are not multiples of 3 get 0, and the rest get 2.
/// </summary>
public class ForestFlowerSprite : MonoBehaviour
{
    public Sprite[] sprites;
    private int id;

    void Start()
    {
        float x = Mathf.Ceil(transform.position.x);
        // Example: x 4 gives 0, x 6 gives 1 because the multiple-of-3 test wins, and x 5 gives 2.
        if(x % 2 == 0)
        {
            id = 0;
        }
        if (x % 3 == 0)
        {
            id = 1;
        }
        else if((x % 2 != 0) && (x % 3 != 0))
        {
            id = 2;
        }
        GetComponent<SpriteRenderer>().sprite = sprites[id];
        this.enabled = false;
    }
}
