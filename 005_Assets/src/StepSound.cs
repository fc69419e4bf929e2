using UnityEngine;
using Common.Types;

/// <summary>
/// This script is a part of characters footsteps sound system.
/// Traits:
///     - a object hierarchy on a caharacter is:
///         Root:> localization path <Model:> step sound <Triggers:>
///     - there are two roots:
///         1) a GameObject with unit script on it
///         2) a GameObject with model (see H_BM_AxeMan example)
///     - playing sounds is triggered via Animation Events
///
///
/// Logic:
///     - when step sound is played a main character on a level compares character's type with itself's root
///     - if types are the same, main character's step sound are played
///     - if types are differ, secondary character's step sound are played 
///    
/// </summary>
/// 

[System.Serializable]
public class StepSoundObject
{
    public AudioClip mainLeftStep;
    public AudioClip mainRightStep;
    public AudioClip secondaryLeftStep;
    public AudioClip secondaryRightStep;

    public float mainVolume;
    public float secondaryVolume;
}

public class StepSound : MonoBehaviour {

    //  sound
    public StepSoundObject forestSteps;
    public StepSoundObject desertSteps;
    public StepSoundObject swampSteps;
    public StepSoundObject winterSteps;
    public StepSoundObject dungeonSteps;

    public AudioSource audioSource;

    //  character
    public BaseUnit myUnit;


    private void Start()
    {
        if (audioSource == null)
        {
            audioSource = audio;
        }
        if (audioSource == null && transform.parent != null)
        {
            audioSource = transform.parent.audio;
        }

        if (myUnit == null)
        {
            myUnit = NGUITools.FindInParents<BaseUnit>(gameObject);
        }
    }

    public void PlayStep(string step)
	{
        if (InfoGameManager.current != null && InfoGameManager.current.details != null)
        {
            LocationType type = Common.GameParams.GetLocationType((Common.Types.LevelProgressType)(int)InfoGameManager.current.details.levelNumber);
            switch (type)
            {
		        case LocationType.Forest:
				    PlayRandomClip(forestSteps, step);
				    break;

		        case LocationType.Desert:
				    PlayRandomClip(desertSteps, step);
				    break;

		        case LocationType.Swamp:
				    PlayRandomClip(swampSteps, step);
				    break;

		        case LocationType.Winter:
				    PlayRandomClip(winterSteps, step);
				    break;

                case LocationType.Dungeon:
                    PlayRandomClip(dungeonSteps, step);
                    break;

		        default: 
				    PlayRandomClip(forestSteps, step);
				    break;
		    }
        }
	}

    private void PlayRandomClip(StepSoundObject obj, string step)
    {
        if (!audioSource.mute && !EffectsManager.muteSound && Hero.Unit != null && myUnit != null)
        {
            AudioClip clip;
            float vol;
            switch (step)
            {
                case "Left":
                    if (Hero.Unit.GetHeroType() == myUnit.GetHeroType())
                    {
                        clip = obj.mainLeftStep;
                        vol = obj.mainVolume;
                    }
                    else
                    {
                        clip = obj.secondaryLeftStep;
                        vol = obj.secondaryVolume;
                    }
                    break;

                case "Right":
                default:
                    if (Hero.Unit.GetHeroType() == myUnit.GetHeroType())
                    {
                        clip = obj.mainRightStep;
                        vol = obj.mainVolume;
                    }
                    else
                    {
                        clip = obj.secondaryRightStep;
                        vol = obj.secondaryVolume;
                    }
                    break;
            }

            audioSource.PlayOneShot(clip, vol * Random.Range(0.4f, 1));
        }
    }
}
