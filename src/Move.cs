/*
 * Moves and turns a player from the direction that ControllerInput streams, which the subscription
 * made in Start caches in movedir. Each frame the facing lerps toward the input and the body steps
 * along it, switching between the Idle and Run animations.
 */
using UnityEngine;
using UniRx;

public class Move : MonoBehaviour
{
    [SerializeField]
    ControllerInput input;
    [SerializeField]
    float moveSpeed;
    [SerializeField]
    float rotationSpeed;

    [SerializeField]
    Rigidbody rigidbody;

    [SerializeField]
    private Animator animator;

    Vector3 movedir = new Vector3();
    // Start is called before the first frame update
    void Start()
    {
        input.MoveKeyDown.Subscribe(vec2dir => { movedir = new Vector3(vec2dir.x, 0, vec2dir.y); });
    }

    // Update is called once per frame
    void Update()
    {
        PlayerMove();
    }

    void PlayerMove()
    {
        Vector3 forward = rigidbody.transform.forward;
        float r = Vector3.Dot(forward, movedir);
        // Maps alignment to a 0 to 1 factor: facing the input gives full speed, perpendicular
        // gives half, and directly behind gives (-1+1)/2 = 0.
        float speedRatio = (r + 1) / 2;

        forward = Vector3.Lerp(forward, movedir, rotationSpeed);

        if (movedir.x != 0 || movedir.z != 0)
        {
            rigidbody.MovePosition(rigidbody.transform.position + forward * moveSpeed * speedRatio);
            rigidbody.transform.forward = forward;
            //走るアニメーションを再生する
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                animator.Play("Run");
            }
        }
        else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Run"))
        {
            animator.Play("Idle");
        }
        
    }
}
