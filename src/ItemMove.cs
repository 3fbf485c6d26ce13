/*
 * Moves a thrown item along its forward axis for movetime seconds, then sets it to Drop. On a
 * collision with anything but its thrower, it reflects its forward direction off the contact
 * normal, flattened to the horizontal plane.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemMove : MonoBehaviour
{
    Item item;
    Rigidbody itemRigidbody;
    [Space(5)]
    [SerializeField]
    AnimationCurve moveLerp;
    [SerializeField]
    float movetime;

    // Start is called before the first frame update
    void Start()
    {
        itemRigidbody = GetComponent<Rigidbody>();
        item = GetComponent<Item>();
    }

    public void Fire(float throwPower)
    {
        StartCoroutine(Move(throwPower));
    }

    IEnumerator Move(float speed)
    {
        float time = 0f;
        while (time < movetime)
        {
            time += Time.deltaTime;
            float lerp = moveLerp.Evaluate(time / movetime);
            // The step is speed times the curve value, applied once per frame with no deltaTime
            // factor; with speed 0.5 and a curve value of 1 the item moves 0.5 units each frame.
            itemRigidbody.MovePosition(transform.position + (transform.forward * speed) * lerp);
            yield return null;

        }
        item.SetState(ItemState.Drop);
    }

    private void OnCollisionEnter(Collision other)
    {

        Vector3 normal = Vector3.zero;

        //投げたプレイヤーとのあたり判定の場合
        if (other.gameObject.name == item.GetControllPlayer().ToString())
        {
            return;
        }

        foreach (var contact in other.contacts)
        {
            //このプログラムが付いているあたり判定の場合
            if (contact.thisCollider.name == this.name)
            {
                //Y成分を除いた法線を求める
                normal = Vector3.Scale(contact.normal, new Vector3(1.0f, 0.0f, 1.0f));
            }
        }

        //入射ベクトル + 2 * Dot(入射ベクトルの反転ベクトル, 対象物の法線)
        transform.forward = transform.forward + 2 * Vector3.Dot(-transform.forward, normal) * normal;
    }

}
