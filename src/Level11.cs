/*
 * Runs a five-round shopping exercise. The shop panel reports a chosen total, which is handed to
 * the pay panel, and the pay panel's completion scores the round and sets up the next. Start
 * assigns both panel callbacks. curLv is the round counter that both panels are re-initialised
 * with after each payment and on restart. From round four on, the spoken prompt switches from
 * l11_q01 to l11_q03.
 */
using DG.Tweening;
using UnityEngine;

public class Level11 : SXBasePanel
{
	public ShopPanel shopPanel;

	public PayPanel payPanel;

	public DOTweenAnimation upTweenAnimation;

	public DOTweenAnimation downTweenAnimation;

	public override void Start()
	{
		base.Start();
		UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "l11_begin" });
		shopPanel.OnShopComplete = OnShopComplete;
		payPanel.OnPayComplete = OnPayComplete;
	}

	public override void StartAnimComplete()
	{
		base.StartAnimComplete();
		shopPanel.Init();
		UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "l11_q01" }, SoundType.Scene, nextPlay: true);
	}

	public override void OnRestart()
	{
		base.OnRestart();
		curLv = 1;
		shopPanel.ResStart(curLv);
		payPanel.Init(curLv);
		if (curLv > 3)
		{
			UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "l11_q03" }, SoundType.Scene, nextPlay: true);
		}
		else
		{
			UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "l11_q01" }, SoundType.Scene, nextPlay: true);
		}
	}

	private void OnShopComplete(int price)
	{
		shopPanel.Move();
		payPanel.Move();
		payPanel.SetTotalPrice(price);
		UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "l11_q02" }, SoundType.Scene, nextPlay: true);
	}

	private void OnPayComplete()
	{
		// Progress is filled for the round just finished before curLv advances; the fifth payment
		// takes curLv to 6 and ends the level.
		SetFillAmount(curLv);
		curLv++;
		if (curLv > 5)
		{
			ShowEndPanel(base.gameObject.name, 11, "SmallList");
			return;
		}
		// Both tweens are switched on and replayed from the start as the transition into the next
		// round.
		upTweenAnimation.gameObject.SetActive(value: true);
		downTweenAnimation.gameObject.SetActive(value: true);
		upTweenAnimation.DORestart();
		downTweenAnimation.DORestart();
		shopPanel.ResStart(curLv);
		payPanel.Init(curLv);
		if (curLv > 3)
		{
			UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "l11_q03" }, SoundType.Scene, nextPlay: true);
		}
		else
		{
			UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "l11_q01" }, SoundType.Scene, nextPlay: true);
		}
	}
}
