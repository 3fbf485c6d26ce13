/*
 * Tracks which of four controllers have joined. Each slot toggles on its own Fire_Player1 to
 * Fire_Player4 button. A press flips that slot's PlayerJoin flag, shows the matching JoinUI or
 * AwayUI object and hides the other, and copies the flag into the static PlayerCountData, where
 * PlayerActive reads it at Start.
 */
using UnityEngine;

public class ControllerFinder : MonoBehaviour
{
    [SerializeField]
    GameObject[] AwayUI;
    [SerializeField]
    GameObject[] JoinUI;
    [SerializeField]
    bool[] PlayerJoin = new bool[4];

    private void Awake()
    {
        // Static fields keep their values across scene loads, so they are cleared here so that
        // earlier choices do not carry into this selection.
        PlayerCountData.Join_1Player = false;
        PlayerCountData.Join_2Player = false;
        PlayerCountData.Join_3Player = false;
        PlayerCountData.Join_4Player = false;
    }

    // Update is called once per frame
    void Update()
    {
        // GetButtonDown is true only on the frame of the press, so holding the button toggles
        // once, and a second press toggles the slot back.
        if(UnityEngine.Input.GetButtonDown("Fire_Player1"))
        {
            if(PlayerJoin[0])
            {
                PlayerJoin[0] = false;
                
                JoinUI[0].SetActive(false);
                AwayUI[0].SetActive(true);
                PlayerCountData.Join_1Player = false;
            }else
            {
                PlayerJoin[0] = true;

                JoinUI[0].SetActive(true);
                AwayUI[0].SetActive(false);
                PlayerCountData.Join_1Player = true;
            }
        }

        if (UnityEngine.Input.GetButtonDown("Fire_Player2"))
        {
            if (PlayerJoin[1])
            {
                PlayerJoin[1] = false;

                JoinUI[1].SetActive(false);
                AwayUI[1].SetActive(true);
                PlayerCountData.Join_2Player = false;
            }
            else
            {
                PlayerJoin[1] = true;

                JoinUI[1].SetActive(true);
                AwayUI[1].SetActive(false);
                PlayerCountData.Join_2Player = true;
            }
        }

        if (UnityEngine.Input.GetButtonDown("Fire_Player3"))
        {
            if (PlayerJoin[2])
            {
                PlayerJoin[2] = false;

                JoinUI[2].SetActive(false);
                AwayUI[2].SetActive(true);
                PlayerCountData.Join_3Player = false;
            }
            else
            {
                PlayerJoin[2] = true;

                JoinUI[2].SetActive(true);
                AwayUI[2].SetActive(false);
                PlayerCountData.Join_3Player = true;
            }
        }

        if (UnityEngine.Input.GetButtonDown("Fire_Player4"))
        {
            if (PlayerJoin[3])
            {
                PlayerJoin[3] = false;

                JoinUI[3].SetActive(false);
                AwayUI[3].SetActive(true);
                PlayerCountData.Join_4Player = false;
            }
            else
            {
                PlayerJoin[3] = true;

                JoinUI[3].SetActive(true);
                AwayUI[3].SetActive(false);
                PlayerCountData.Join_4Player = true;
            }
        }
    }

    /// <summary>
    /// Returns the live array rather than a copy, so callers see later toggles, and any write they
    /// make changes this component's state.
    /// </summary>
    public bool[] GetJoinPlayerList()
    {
        return PlayerJoin;
    }
}
