using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Space loads the Stage scene whatever the join state, including when no player has joined.
/// </summary>
public class CharacterselectSceneChange : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(UnityEngine.Input.GetKeyDown(KeyCode.Space))
        {
            SceneManager.LoadScene("Stage");
        }
    }
}
