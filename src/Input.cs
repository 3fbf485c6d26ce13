/*
 * Publishes the same two UniRx streams as ControllerInput, but from keyboard keys set in the
 * inspector: a normalized direction every frame and a unit event when Throw is pressed. Inside
 * this class a bare Input resolves to the class itself, so Unity's input is named as
 * UnityEngine.Input in full.
 */
using UnityEngine;
using UniRx;

public class Input : MonoBehaviour
{
    [SerializeField]
    KeyCode Up;
    [SerializeField]
    KeyCode Down;
    [SerializeField]
    KeyCode Right;
    [SerializeField]
    KeyCode Left;
    [Space(10)]
    [SerializeField]
    KeyCode Throw;

    Vector2 dir = new Vector2(0,0);
    public Subject<Vector2> MoveKeyDown = new Subject<Vector2>();
    public Subject<Unit> PickUpThrowKeyDown = new Subject<Unit>();


    // Update is called once per frame
    void Update()
    {
        MoveKeyDown.OnNext(moveDir());
        if (UnityEngine.Input.GetKeyDown(Throw))
            PickUpThrowKeyDown.OnNext(Unit.Default);
    }

    Vector2 moveDir()
    {
        dir = Vector2.zero;

        #region 移動方向計算
         // Opposite keys cancel, so Up and Down together give y 0. Up plus Right gives (1,1),
         // which normalizes to about (0.71,0.71), so diagonals are no longer than straight moves.
         if (UnityEngine.Input.GetKey(Up))
            {
            dir += new Vector2(0, 1);
            }
            if (UnityEngine.Input.GetKey(Down))
            {
            dir -= new Vector2(0, 1);
            }
            if (UnityEngine.Input.GetKey(Right))
            {
            dir += new Vector2(1, 0);
            }
            if (UnityEngine.Input.GetKey(Left))
            {
            dir -= new Vector2(1, 0);
            }

        #endregion

        dir.Normalize();

        return dir;
    }

    public Vector2 GetMoveDir()
    {
        return dir;
    }
}
