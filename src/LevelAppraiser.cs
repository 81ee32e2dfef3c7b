/*
 * Tracks the level and total experience in static fields, where step 1 needs 300 and each later
 * step 15% more, truncated. NeedExpCheck rebuilds stackedExp (total for passed steps) and needExp
 * (current step); GetEXP adds experience, counts level-ups with CanLevelUp, then rebuilds.
 */
using UnityEngine;

public class LevelAppraiser : Singleton<LevelAppraiser> {
	
	private const int MAXLEVELUP = 300;
	
	private const int defaultNeedExp = 300;
	private static float addNeedExp = 0.15f;
	
	private static int level;
	private static int totalExp;
	private static int needExp;
	private static int stackedExp;
	
	public static void Summon(int _level, int _exp)
	{
		level = _level;
		totalExp = _exp;
		NeedExpCheck();
	}
	
	public static float GetExpProgress() {
		return (float) StepExp() / needExp;
	}
	
	public static int Level() {
		return level;
	}
	
	public static int Experience() {
		return totalExp;
	}
	
	public static int NeedExp() {
		return needExp;
	}
	
	public static int TotalExp() {
		return totalExp;
	}
	
	public static int StepNeedExp() {
		return needExp + stackedExp;
	}
	public static int StepExp() {
		return totalExp - stackedExp;
	}
	
	private static void NeedExpCheck()
	{
		stackedExp = 0;
		needExp=defaultNeedExp;
		int addedExp=0;
		int reachedLevel = 0;
		
		// Example for level 3: needs run 300, 345, 396, so stackedExp ends at 645 and needExp at
		// 396.
		for (int i = 1; i < level+1; i++)
		{
			//요구 경험치 = 요구 경험치 + (요구 경험치 의 15%)
			needExp = needExp + addedExp;
			
			if(totalExp < stackedExp) {
				break;
			}
			
			reachedLevel=i;
			
			if(i < level) {
				stackedExp += needExp;
			}
			
			addedExp=(int)(needExp * addNeedExp);
		}
		
		// Experience below the level's threshold lowers it: level 3 with 400 drops to level 2,
		// needing 345 with 100 into the step.
		if(totalExp < stackedExp) {
			level=reachedLevel;
			NeedExpCheck();
		}
	}
	
	public static void GetEXP(int _addExp, out int _levelUpCount, out bool _isLevelUp) {
		
		totalExp += _addExp;
		Secretary.AddLog_EXP(_addExp);
		
		_levelUpCount = 0;
		// Strictly greater: step experience exactly equal to needExp does not level up.
		_isLevelUp = (totalExp - stackedExp) > needExp;
		int _count = 0;
		
		if(_isLevelUp) {
			// 필요 경험치(NEED_EXP) = 필요 경험치(NEED_EXP) + (필요 경험치(NEED_EXP) * 스탭) //
			_count = CanLevelUp(totalExp);
		} 
		
		// Over 300 level-ups rolls the gain back and keeps the level.
		if(_count > MAXLEVELUP) {
			Secretary.AddLog_EXP_ROLLBACK(_addExp);
			totalExp -= _addExp;
		} else if(_count > 0) {
			_levelUpCount = _count;
			level+=_count;
			Secretary.AddLog_LEVELUP(_count);
			NeedExpCheck();
		}
	}
	
	//레벨업에 필요한 경험치
	private static int CanLevelUp(int _upExp) {
		int neededExp = needExp;
		int stacked = stackedExp;
		int addedExp = 0;
		int levelUpCount = 0;
		while(true) {
			addedExp = (int)(neededExp * addNeedExp);
			// Works on copies, so stackedExp is left as it was; each step's need grows by 15%.
			stacked += neededExp;
			neededExp += addedExp;
			
			// Example: level 1 with 700 passes 300 and 645 but not 1041, giving 2 level-ups.
			if(_upExp > stacked) {
				levelUpCount ++;
			} else {
				break;
			}
			
			if(levelUpCount > MAXLEVELUP) {
				break;
			}
		}
		
		return levelUpCount;
	}
}
