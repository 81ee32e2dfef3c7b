/*
 * Through RequireComponent, Unity adds every listed manager to this GameObject when TeamSummoner
 * is added. On Start, DontDestroyOnLoad keeps the object, and all of those components, alive
 * across scene loads.
 */
using UnityEngine;

[RequireComponent(typeof(PostMan))]
[RequireComponent(typeof(Banker))]
[RequireComponent(typeof(TicketAgent))]
[RequireComponent(typeof(WatchMender))]
[RequireComponent(typeof(Custodian))]
[RequireComponent(typeof(Musician))]
[RequireComponent(typeof(Secretary))]
[RequireComponent(typeof(ScoreRefree))]
[RequireComponent(typeof(DoorKeeper))]
[RequireComponent(typeof(LeaderBoarder))]
[RequireComponent(typeof(CryptoGrapher))]
[RequireComponent(typeof(LevelAppraiser))]



public class TeamSummoner : Singleton<TeamSummoner>
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
