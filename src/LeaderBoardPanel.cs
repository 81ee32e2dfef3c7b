/*
 * Fills one leaderboard row from a PlayerData: score, name, face, and either a top-rank badge
 * sprite or the numeric rank label. PopPanel builds each row with SetPanel and then calls
 * ResetRank, which redraws the badges and label text from Rank alone.
 */
using UnityEngine;

public class LeaderBoardPanel : MonoBehaviour {

	public UILabel _uiUsername;
	public UILabel _uiRank;
	public UILabel _uiScore;

	public PlayerData player;
	public UISprite[] _uiTopRanks;
	
	public UISprite _uiBack;

	public UISprite _uiFace;
	public UISprite[] _uiFaceSamples;

	public void SetPanel(PlayerData _player, bool isGuild)
	{
		player = _player;
		
		// For the signed-in player's own row on a guild board, Rank2 is shown; the shared
		// PlayerData keeps its Rank.
		int shownRank = player.Rank;
		if (player.ItsMe && isGuild)
		{
			shownRank = player.Rank2;
		}
		
		_uiScore.text = player.WeekScore.ToString();
		
		_uiUsername.text = player.UserName;

		int i = 1;
		int rank = 0;
		// Badge n (counting from 1) shows only when the shown rank equals n. For example, rank 2
		// shows the second sprite and hides the label, while rank 7 with three sprites shows no
		// badge and the label reads 7.
		foreach(UISprite sprite in _uiTopRanks)
		{
			if (i == shownRank)
			{
				rank++;
			}
			
			sprite.gameObject.SetActive(( i == shownRank ));
			i++;
		}
		// The label is visible only when no badge matched.
		_uiRank.gameObject.SetActive(( rank == 0 ));
		_uiRank.text = shownRank.ToString();
		
		// FaceSeq counts from 1, so FaceSeq 1 picks sample 0. A value of 0, or one past the array
		// length, throws IndexOutOfRangeException.
		_uiFace.spriteName = _uiFaceSamples[_player.FaceSeq-1].spriteName;
	}

	public void ResetRank()
	{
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

		_uiRank.text = player.Rank.ToString();
	}
}
