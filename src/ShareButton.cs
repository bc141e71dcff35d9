using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shares to a social network and rewards the share in coins or bucks.
/// </summary>
public class ShareButton : MonoBehaviour
{
	public ShareService service;
	public UILabel rewardLabel;
	public GameObject coinsIcon;
	public GameObject bucksIcon;

	private Game game;
	private int reward;
	private bool rewardInCoins;
	private Func<ShareService, Action<bool>, IEnumerator> onShared;
	private bool canShare;

	public void Initialize(Game game)
	{
		this.game = game;
	}

	/// <summary>
	/// Shows the reward; onShared runs after a share, with a callback that can overrule whether it
	/// counts. canShare allows one rewarded share until the next refresh.
	/// </summary>
	public void Refresh(int reward, bool rewardInCoins, Func<ShareService, Action<bool>, IEnumerator> onShared, bool canShare)
	{
		this.reward = reward;
		this.rewardInCoins = rewardInCoins;
		this.onShared = onShared;
		this.canShare = canShare;
		rewardLabel.text = string.Format("+{0}", Language.FormatNumber(reward));
		coinsIcon.SetActive(rewardInCoins);
		bucksIcon.SetActive(!rewardInCoins);
	}

	public void Clicked()
	{
		if (canShare)
		{
			canShare = false;
			FiberCtrl.Pool.Run(Share());
		}
	}

	private IEnumerator Share()
	{
		bool shared = false;
		yield return Sharing.Share(service, Language.Get("SHARE_MESSAGE"), delegate(bool done) { shared = done; });
		yield return onShared(service, delegate(bool done) { shared = done; });
		if (!shared)
		{
			canShare = true;
			yield break;
		}
		UserSettings settings = game.Director.UserSettings;
		if (rewardInCoins)
		{
			settings.Coins += reward;
		}
		else
		{
			settings.Bucks += reward;
		}
		settings.Save();
	}
}
