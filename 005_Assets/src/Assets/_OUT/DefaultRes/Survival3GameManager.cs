/*
 * Arena manager that hides the path arrow after base setup; its other two handlers do nothing.
 */
using UnityEngine;

public class Survival3GameManager : ArenaGameManager 
{
	public WaveEnemySpawner secondSpawner;	
	
	public GameObject doorEffect1;
	public GameObject doorEffect2;

	protected override void Init()
	{
		base.Init();
        PathShower.HideArrow();
	}

    protected void OnFirstEnemiesDied()
    {
    }
	
	public void OnSecondPartEntered()
	{
	}
}
