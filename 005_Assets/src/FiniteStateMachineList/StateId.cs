/*
 * State identifiers numbered implicitly: None 0, Death 1, Special 2, up to CircleAroundEnemy 26.
 * Adding a member mid-list renumbers all the states after it.
 */
namespace FiniteStateMachineList
{
	public enum StateId
	{ 
        None = 0,

        Death,
        
        Special,
		Idle,
		Run, 
		Attack,		
		GotHit, 
		Forced,
		Hold,
		FullIdle,
		Take, 
		MorphToGiant,
		MorphToMage,
		Evasion,
		Home,
		Click,
		Loot,	
		Npc,
		LevelUp,
        Sync,
        SyncPos,
        Spawn,
        RunAway,
        Sleep,
        Awake,
        Stun,
        CircleAroundEnemy,
	}
}
