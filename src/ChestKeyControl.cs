/*
 * Records the grid cell a chest key falls onto and removes the key on contact with fire, bombs or
 * the player. Each entry into a FallDown trigger carrying FallDown_script stores that cell's Pos
 * and calls MainCamera_script.OpenKey with "All". Pos stays (-1, -1) until the first such entry.
 */
using UnityEngine;

public class ChestKeyControl : MonoBehaviour {

    private Vector2 pos = new Vector2(-1, -1);


    public Vector2 Pos
    {
        get
        {
            return pos;
        }

        set
        {
            pos = value;
        }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnCollisionEnter2D(Collision2D collision)
    {
        switch (collision.collider.tag)
        {
            case "Fire":
            case "Bomb":
            case "Player":
                Destroy(gameObject);
                break;

        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "FallDown":
                if (collision.gameObject.GetComponent<FallDown_script>() != null)
                {
                    pos = collision.gameObject.GetComponent<FallDown_script>().grid.Pos;
                    UnitySingleton<MainCamera_script>.Instance.OpenKey("All");
                }
                break;
        }
    }
}
