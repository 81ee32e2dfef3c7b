/*
 * On every enable, shows the current level, grants one jewel on levels divisible by five (5, 10,
 * 15 and so on), raises the ticket cap and saves the user to the server.
 */
using UnityEngine;

public class LevelUpPanel : MonoBehaviour {
	public UILabel Level;
	public UISprite Jewel;
	public void OnEnable()
	{
		setPanel();
	}

	private void setPanel()
	{
		Level.text = LevelAppraiser.Level().ToString();

		if (LevelAppraiser.Level() % 5 == 0)
		{
			// This runs once per activation of the panel, so each enable at such a level adds one
			// jewel.
			UserDataBounder.user.SetJewel(UserDataBounder.user.GetJewel + 1);
			Jewel.enabled = true;
		}
		else
		{
			Jewel.enabled = false;
		}

		
		TicketAgent.AddMaxTicket();
		
		StartCoroutine(DataBounder<UserDataBounder>.Instance.UpdateUserData(UserDataBounder.user));
	}
}
