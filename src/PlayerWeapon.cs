using UnityEngine;

public class PlayerWeapon : MonoBehaviour
{
    private bool touchEnemy;

    public bool TouchEnemy
    {
        set
        {
            touchEnemy = value;
        }

        get
        {
            return touchEnemy;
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
        if (collision.tag == "Enemy" || collision.tag == "Captin")
        {
            TouchEnemy = true;
        }
        else
        {
            TouchEnemy = false;
        }
    }
}
