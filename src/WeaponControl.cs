/*
 * Tracks the grid cell of a weapon pickup, which stays at (-1, -1) until the pickup lands on a
 * floor tile, and then calls the camera singleton's OpenKey with "All"; touching fire destroys the
 * pickup.
 */
using UnityEngine;

public class WeaponControl : MonoBehaviour
{
    private Vector2 pos = new Vector2(-1, -1);

    public Vector2 Pos
    {
        set
        {
            pos = value;
        }

        get
        {
            return pos;
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "FallDown")
        {
            if (collision.gameObject.GetComponent<FallDown_script>() != null)
            {
                pos = collision.gameObject.GetComponent<FallDown_script>().grid.Pos;
                UnitySingleton<MainCamera_script>.Instance.OpenKey("All");
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only a collider tagged Fire removes the pickup.
        if (collision.collider.tag == "Fire")
        {
            Destroy(gameObject);
        }
    }
}
