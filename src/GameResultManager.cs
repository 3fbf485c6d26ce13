/*
 * Each frame, checks whether at most one of the four players is still alive. Once that holds, it
 * shows the victory object, loads the title scene on Space, and restarts both audio sources
 * whenever the second is not playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameResultManager : MonoBehaviour
{
    const int playerMaxNum = 4;

    public AudioSource[] audioSources;

    public GameObject victory;

    public PlayerInfo[] playerInfos;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        if (DeadCheck())
        {
            victory.SetActive(true);
            if(UnityEngine.Input.GetKeyDown(KeyCode.Space))
            {
                SceneManager.LoadScene("title");
            }

            if (audioSources[1].isPlaying == false)
            {
                MusicPlay();
            }
        }
    }

    public void MusicPlay()
    {
        audioSources[0].Play();
        audioSources[1].Play();
    }

    /// <summary>
    /// Returns false as soon as two living players are found, so zero survivors also counts as
    /// finished.
    /// </summary>
    public bool DeadCheck()
    {
        int aliveCount = 0;
        for(int i = 0;i < playerMaxNum;i++)
        {
            if (playerInfos[i].isDead == false)
                aliveCount++;

            if (aliveCount >= 2)
                return false;

        }

        return true;
    }
}
