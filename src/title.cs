using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Title scene: slowly spins the overview camera and loads character select on click.
/// </summary>
public class title : MonoBehaviour
{
    public Camera overlook;
    public Vector3 lastAngle;
    public Vector3 dir = new Vector3(0, 0, 0);

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        overlook.transform.Translate(0, 0, 0);
        lastAngle = overlook.transform.localEulerAngles;
        // Adds 0.5 degrees of yaw each physics step, keeping pitch and roll.
        dir = lastAngle;
        dir.y = lastAngle.y+0.5f;
        overlook.transform.localEulerAngles = dir;
    }

    public void OnClick()
    {
        SceneManager.LoadScene("CharacterSelectScene");
    }
}
