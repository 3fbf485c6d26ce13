/*
 * Holds a throwable item's state and the player who last threw it. SetState changes physics to
 * match the state: a possessed item becomes kinematic with its collider off so it rides the
 * holder's arm, while thrown and dropped items get physics and collisions back. ItemFire hands the
 * launch to ItemMove, which sets Drop when the motion ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public enum ItemState
{
    Drop,
    beThrown,
    bePossessed,
}

public class Item : MonoBehaviour
{
    Rigidbody itemRigidbody;
    Collider itemCollider;
    ItemMove itemMove;


    [SerializeField]
    ItemState state;
    /// <summary>
    /// Written only by SetControllPlayer; until then it holds the enum default, Player1.
    /// </summary>
    PlayerList whoColtrollItem;

    void Awake()
    {
        itemRigidbody = gameObject.GetComponent<Rigidbody>();
        itemCollider = gameObject.GetComponent<Collider>();
        itemMove = gameObject.GetComponent<ItemMove>();
    }

    /// <summary>
    /// 投げられた時
    /// </summary>
    public void ItemFire(float speed)
    {
        itemMove.Fire(speed);
    }

    public void SetState(ItemState value)
    {
        this.state = value;
        switch (state)
        {
            case (ItemState.bePossessed):
                itemRigidbody.isKinematic = true;
                itemCollider.enabled = false;
                break;

            case (ItemState.beThrown):
                itemRigidbody.isKinematic = false;
                itemCollider.enabled = true;
                break;

            case (ItemState.Drop):
                itemRigidbody.isKinematic = false;
                itemCollider.enabled = true;
                break;

            default:
                break;
        }
    }

    public ItemState GetState()
    {
        return state;
    }

    public PlayerList GetControllPlayer()
    {
        return whoColtrollItem;
    }

    public void SetControllPlayer(PlayerList player)
    {
        whoColtrollItem = player;
    }
}
