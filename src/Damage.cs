using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

/// <summary>
/// Applies one hit to a player: it takes a life point, plays Hit, removes a heart through PlayerHp
/// and blinks the mesh, then ignores further hits for three seconds. At zero or fewer points the
/// player is marked dead and its object disabled.
/// </summary>
public class Damage : MonoBehaviour
{
    [SerializeField]
    private PlayerInfo playerInfo;

    [SerializeField]
    private PlayerHp playerHp;

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private SkinnedMeshRenderer meshRenderer;

    bool damageDisabled = false;
    public void ReceiveDamage()
    {

        if(!damageDisabled)
        {
            // Set before any other step so later hits are dropped until the UniRx timer, disposed
            // with this component, clears it.
            damageDisabled = true;

            playerInfo.DecrimentLifePoint();
            animator.Play("Hit");
            playerHp.Damage();
            StartCoroutine(DamageEffect());
            if (playerInfo.GetLifePoint() <= 0)
            {
                playerInfo.isDead = true;

                gameObject.SetActive(false);
            }

            //3秒後にダメージ無効を解除
            Observable.Timer(System.TimeSpan.FromSeconds(3))
            .Subscribe(_ => damageDisabled = false)
            .AddTo(this);

        }
    }

    IEnumerator DamageEffect()
    {
        float time = 0;

        while (time < 3)
        {
            time += Time.deltaTime;

            //レンダリングを切り替える
            meshRenderer.enabled = !meshRenderer.enabled;

            //0.2f待つ
            yield return new WaitForSeconds(0.2f);

            //0.2f足す
            time += 0.2f;
        }

        //レンダリングを元に戻す
        meshRenderer.enabled = true;
    }

}
