/*
 * At Start, reads the join flags in PlayerCountData and activates the object of each joined
 * player. A player who did not join is instead flagged dead, so GameResultManager's alive count
 * covers only joined players.
 */
using UnityEngine;

public class PlayerActive : MonoBehaviour
{
    [SerializeField]
    PlayerInfo Player1;
    [SerializeField]
    PlayerInfo Player2;
    [SerializeField]
    PlayerInfo Player3;
    [SerializeField]
    PlayerInfo Player4;

    [SerializeField]
    GameObject Player1LP;
    [SerializeField]
    GameObject Player2LP;
    [SerializeField]
    GameObject Player3LP;
    [SerializeField]
    GameObject Player4LP;

    // Start is called before the first frame update
    void Start()
    {
        if (PlayerCountData.Join_1Player)
        {
            Player1.gameObject.SetActive(true);
        }else
        {
            // With two joiners, for example, the two flagged here count as dead, so the match ends
            // when one joiner falls.
            Player1.isDead = true;
        }
        if (PlayerCountData.Join_2Player)
        {
            Player2.gameObject.SetActive(true);
        }
        else
        {
            Player2.isDead = true;
        }
        if (PlayerCountData.Join_3Player)
        {
            Player3.gameObject.SetActive(true);
        }else
        {
            Player3.isDead = true;
        }
        if (PlayerCountData.Join_4Player)
        {
            Player4.gameObject.SetActive(true);
        }else
        {
            Player4.isDead = true;
        }
    }
}

/// <summary>
/// Static fields keep their values across scene loads, which lets ControllerFinder's choices reach
/// PlayerActive.
/// </summary>
public static class PlayerCountData
{
    public static bool Join_1Player = false;
    public static bool Join_2Player;
    public static bool Join_3Player;
    public static bool Join_4Player;
}
