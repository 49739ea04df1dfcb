/*
 * Shows and wires the leaderboards button only on iOS and Apple TV, hiding it at once elsewhere;
 * going back is left to the base class.
 */
using UnityEngine;
using FenteTor.UI;
using I2.Loc;

public class StatsScene : SceneManagerBase
{
	[SerializeField] S2D_Button _leaderboardsBtn;

	protected override void Start()
	{
		if(Platform.Current == PlatformType.iOS || Platform.Current == PlatformType.AppleTV)
		{
			_leaderboardsBtn.E_ActionTriggered += OnLeaderboardsClicked;
			_leaderboardsBtn.Show(0.5f);
		}
		else
		{
			_leaderboardsBtn.Hide(0f, true);
		}
		
		base.Start();
	}

	void OnLeaderboardsClicked(S2D_Clickable clicked)
	{
		SocialManager.Instance.ShowHighScores("com.teltalix.ThemBombsLSet");
	}
}
