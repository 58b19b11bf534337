using UnityEngine;

public class Wall_script : MonoBehaviour
{
    public Sprite[] sprites;
    public SpriteRenderer spriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Sets the wall's sprite from sprites[dir] and then adds a collider. For any dir above 0 the
    /// collider width is set to 0.7 and its height is left unchanged.
    /// </summary>
    public void InsThis(int dir)
    {
        spriteRenderer.sprite = sprites[dir];
        BoxCollider2D boxCollider = gameObject.AddComponent<BoxCollider2D>();
        if (dir > 0)
            boxCollider.size = new Vector2(0.7f, boxCollider.size.y);
    }
}
