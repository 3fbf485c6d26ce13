/*
 * Shows hearts for health: each Damage call destroys the highest-index heart still present, and
 * setting flag to true triggers one such call in Update.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerHp : MonoBehaviour
{
    public GameObject[] hearts;
    int playerHp = 3;
    public bool flag = false;

    // Update is called once per frame
    void Update()
    {
        if (flag == true)
        {
            Damage();
        }
    }
    public void Damage()
    {
        for(int i = playerHp - 1; i >= 0; i--)
        {
            if(hearts[i])
            {
                Destroy(hearts[i]);
                flag = false;
                break;
            }
        }
    }
}
