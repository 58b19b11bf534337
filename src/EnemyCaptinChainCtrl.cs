/*
 * Swings a chain hit area for its parent captain. When Attack is set, one physics step fires both
 * animation triggers, nudges the box collider forward and clears the flag, and every other step
 * puts the collider back at -3. A hit on a listed tag ends the parent's attack and hides the chain
 * 0.4 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyCaptinChainCtrl : MonoBehaviour
{
    float speed = 5;

    bool attack;
    public bool Attack
    {
        get
        {
            return attack;
        }
        set
        {
            attack = value;
        }
    }

    Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    private void FixedUpdate()
    {
        if(attack == true)
        {
            anim.SetTrigger("Hit");
            anim.SetTrigger("Back");

            // This lasts one step only: at a 0.02 s step the offset goes from -3 to -2.9 before
            // the next step resets it.
            GetComponent<BoxCollider2D>().offset = new Vector2(GetComponent<BoxCollider2D>().offset.x + Time.deltaTime * speed, 0);
            attack = false;
        }
        else
        {
            GetComponent<BoxCollider2D>().offset = new Vector2(-3f, 0);
        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch(collision.tag)
        {
            case "Player":
            case "Respawn":
            case "Key":
            case "Enemy":
                transform.parent.GetComponent<EnemyCaptinControl>().Attack = false;
                StartCoroutine("E_SetActive");
                break;
        }
    }
    IEnumerator E_SetActive()
    {
        yield return new WaitForSeconds(0.4f);

        gameObject.SetActive(false);
    }
}
