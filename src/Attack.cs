/*
 * When an item in the beThrown state hits an object tagged Player whose PlayerInfo number differs
 * from the item's recorded thrower, that player's Damage.ReceiveDamage runs; every other collision
 * is ignored.
 */
using UnityEngine;

public class Attack : MonoBehaviour
{
    Item item;

    void Awake()
    {
        item = GetComponent<Item>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        //投げられた時
        if (item.GetState() == ItemState.beThrown)
        {
            if (collision.gameObject.tag == "Player")
            {
                if (item.GetControllPlayer() != collision.gameObject.GetComponent<PlayerInfo>().GetPlayerNumber())
                {
                    collision.gameObject.GetComponent<Damage>().ReceiveDamage();
                }
            }
        }
    }
}
