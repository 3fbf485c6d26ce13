/*
 * Identifies a player by PlayerList slot and holds the life points and dead flag that Damage,
 * PlayerActive and GameResultManager read or set.
 */
using UnityEngine;

public enum PlayerList
{
    Player1,
    Player2,
    Player3,
    Player4,
}
public class PlayerInfo : MonoBehaviour
{
    [SerializeField]
    PlayerList whitchPlayer;


    public bool isDead = false;
    [SerializeField]
    int lifePoint = 3;

    public PlayerList GetPlayerNumber()
    {
        return whitchPlayer;
    }

    public void DecrimentLifePoint()
    {
        lifePoint--;
    }

    public int GetLifePoint()
    {
        return lifePoint;
    }

}
