/*
 * Marks a weapon that has hit a player, bomb or enemy so that it should turn back, and exposes
 * that hit as a flag that reads true only once.
 */
using UnityEngine;

public class EnemyPriateWeapon : MonoBehaviour
{
    private bool isBack;

    /// <summary>
    /// 是否回旋
    /// </summary>
    public bool IsBack
    {
        set
        {
            isBack = value;
        }

        // Reading consumes the hit: true is returned once and the flag resets, so later reads give
        // false until another hit sets it again.
        get
        {
            if (isBack == true)
            {
                isBack = false;
                return true;
            }
            else
            {
                return isBack;
            }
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
        switch (collision.tag)
        {
            case "Player":

                IsBack = true;

                break;

            case "Bomb":

                IsBack = true;

                break;

            case "Enemy":

                IsBack = true;

                break;
        }
    }
}
