/*
 * Collects coins: when a trigger named exactly "Coin" touches this object, the coin sound plays
 * through its RunnerManager's audio source and the coin is deactivated so it counts once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class CoinManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D coin)
    {
        if (coin.gameObject.name.Equals("Coin"))
        {
            RunnerManager rManager = transform.GetComponent<RunnerManager>();
            UnitySingleton<SoundManager>.Instance.PlaySound(SW_Const.abSound,"sound_coin", rManager.audioSource, null);
            coin.gameObject.SetActive(false);
        }
    }
}
