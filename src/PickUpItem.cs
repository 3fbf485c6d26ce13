/*
 * Handles one player's pick-up and throw button. With empty hands it searches an overlap sphere of
 * pickupRadius on pickupMask, keeps colliders inside the facing cone and parents the nearest item
 * to the arm; a thrown item inside the cone cancels the whole search. While holding an item, it
 * publishes that item on ThrowEvent for the thrower and forgets it.
 */
using UnityEngine;
using UniRx;

public class PickUpItem : MonoBehaviour
{
    [SerializeField]
    ControllerInput input;

    [Space(5)]
    [SerializeField]
    LayerMask pickupMask;
    [SerializeField]
    float pickupRadius;
    [SerializeField]
    float pickupAngle;

    [SerializeField]
    Transform armPosition;
    Item havedItem;

    public Subject<Item> ThrowEvent = new Subject<Item>();
    

    // Start is called before the first frame update
    void Start()
    {
        input.PickUpThrowKeyDown.Subscribe(_ => {ThrowAndPickUp(); });
    }

    /// <summary>
    /// アイテムの拾う処理・投げる処理
    /// </summary>
    void ThrowAndPickUp()
    {
        //アイテムを持っていない時
        if (havedItem == null)
        {
            // May be null when nothing qualifies; havedItem then stays null and the next press
            // searches again.
            havedItem = SarchSurroundingItem();

            if (havedItem != null)
            {
                HavingItem(havedItem);
            }
        }
        //アイテムを持っている場合
        else if(havedItem)
        {
            // Published before clearing, so subscribers still receive the held item.
            ThrowEvent.OnNext(havedItem);
            havedItem = null;
        }
    }

    /// <summary>
    /// 範囲内にあるアイテムを探す
    /// </summary>
    /// <returns></returns>
    Item SarchSurroundingItem()
    {

        //OverlapSphereを使用して自分の周囲にあるアイテムを検索
        Collider[] cols = Physics.OverlapSphere(transform.position, pickupRadius, pickupMask, QueryTriggerInteraction.Collide);


        //自分の周囲にあるアイテムの中で最も近いアイテムを特定
        float distance = Mathf.Infinity;
        Item minItem = null;

        foreach (Collider col in cols)
        {
            //自分とアイテムの距離を求める
            float d = Vector3.Distance(col.transform.position, transform.position);

            //角度範囲判定
            //オブジェクトの位置と自分の位置の差分
            var targetVec = (col.transform.position - transform.position).normalized;
            //キャラクターの前方向ベクトルと正規化した対象ベクトルとの内積
            float dot = Vector2.Dot(new Vector2(transform.forward.x, transform.forward.z), new Vector2(targetVec.x, targetVec.z));
            // Maps the dot product from ahead 1..behind -1 to 0..180; half of it is compared with pickupAngle.
            float pickupDirAngle = (1 - dot) * 90;
            // With pickupAngle 45, an item directly to the side gives dot 0, angle 90 and half 45,
            // so it is still accepted; anything further back is skipped.
            if (pickupDirAngle * 0.5f > pickupAngle)
            {
                continue;
            }


            //Itemコンポーネントを取得する
            Item item = col.GetComponent<Item>();

            //投げられている状態なら
            if (item != null && item.GetState() == ItemState.beThrown)
                return null;

 
            //距離が最も近いオブジェクトを更新
            if (d < distance)
            {
                // Strict less-than keeps the first of equally distant items.
                distance = d;
                minItem = item;
            }
        }
        return minItem;
    }

    /// <summary>
    /// アイテムの所持
    /// </summary>
    /// <param name="item"></param>
    private void HavingItem(Item item)
    {
        // Parenting to the arm and zeroing the local pose snaps the item into the hand; SetState
        // then turns off its physics.
        item.gameObject.transform.SetParent(armPosition);
        item.gameObject.transform.localPosition = Vector3.zero;
        item.gameObject.transform.localRotation = Quaternion.identity;
        item.SetState(ItemState.bePossessed);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, pickupRadius);
    }
}
