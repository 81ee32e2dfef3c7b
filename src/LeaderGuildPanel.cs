/*
 * Fills a guild leaderboard row with week score, face, and a top-rank badge or numeric rank. It
 * uses the same badge rule as LeaderBoardPanel but always reads Rank.
 */
using UnityEngine;

public class LeaderGuildPanel : MonoBehaviour {
	
	public UILabel _uiRank;
	public UILabel _uiScore;
	
	public PlayerData player;
	public UISprite[] _uiTopRanks;
	
	public UISprite _uiBack;
	
	public UISprite _uiFace;
	public UISprite[] _uiFaceSamples;

	public void SetPanel(PlayerData _player)
	{
		player = _player;
		
		_uiScore.text = player.WeekScore.ToString();

		int i = 1;
		int rank = 0;
		foreach(UISprite sprite in _uiTopRanks)
		{
			if (i == player.Rank)
			{
				rank++;
			}
			
			sprite.gameObject.SetActive(( i == player.Rank ));
			i++;
		}
		// The label shows only when no badge matched, that is, when the rank is below 1 or beyond
		// the badge count.
		_uiRank.gameObject.SetActive(( rank == 0 ));
		_uiRank.text = player.Rank.ToString();

		_uiFace.spriteName = _uiFaceSamples[_player.FaceSeq-1].spriteName;
	}
}
