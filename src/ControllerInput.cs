/*
 * Reads one player's controller each frame and publishes the input as UniRx streams: a normalized
 * move direction every frame and a unit event on that player's Fire button press. Axis and button
 * names come from the PlayerInfo enum name, so Player2 reads Horizontal_Player2.
 */
using UnityEngine;
using UniRx;
using System;

public class ControllerInput : MonoBehaviour
{
    [SerializeField]
    PlayerInfo playerInfo;

    Vector2 dir = new Vector2(0, 0);
    public Subject<Vector2> MoveKeyDown = new Subject<Vector2>();
    public Subject<Unit> PickUpThrowKeyDown = new Subject<Unit>();

    string PlayerNumber = string.Empty;

    private void Awake()
    {
        PlayerNumber = playerInfo.GetPlayerNumber().ToString();
    }

    // Update is called once per frame
    void Update()
    {
        MoveKeyDown.OnNext(moveDir());
        if (UnityEngine.Input.GetButtonDown("Fire_"+PlayerNumber))
            PickUpThrowKeyDown.OnNext(Unit.Default);
    }

    Vector2 moveDir()
    {
        dir = Vector2.zero;

        #region 移動方向計算
        float x = UnityEngine.Input.GetAxisRaw("Horizontal_"+PlayerNumber);
        float y = UnityEngine.Input.GetAxisRaw("Vertical_" + PlayerNumber);
        dir = new Vector2(x, y);

        #endregion

        // Normalize leaves a zero vector at zero but scales any small tilt up to length 1.
        dir.Normalize();

        return dir;
    }

    public Vector2 GetMoveDir()
    {
        return dir;
    }
}
