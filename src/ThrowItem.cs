/*
 * Launches the item that PickUpItem publishes on ThrowEvent. It detaches the item, places it ahead
 * of and above the player with the same facing, records this player as thrower and sets beThrown
 * to restore physics. It then plays the swing sound and starts ItemMove through ItemFire.
 */
using UnityEngine;
using UniRx;

public class ThrowItem : MonoBehaviour
{
    [SerializeField]
    PlayerInfo playerInfo;

    [SerializeField]
    PickUpItem pickUpItem;

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private AudioSource swingSource;

    [Space(5)]
    [SerializeField]
    float throwPower;

    // Start is called before the first frame update
    void Start()
    {
        pickUpItem.ThrowEvent.Subscribe(item => Throw(item));
    }

    void Throw(Item item)
    {
        item.transform.parent = null;
        item.transform.position = transform.position + transform.forward + transform.up;
        item.transform.forward = transform.forward;

        item.SetControllPlayer(playerInfo.GetPlayerNumber());
        item.SetState(ItemState.beThrown);
        //SE再生
        swingSource.PlayOneShot(swingSource.clip);
        item.ItemFire(throwPower);
    }
}
