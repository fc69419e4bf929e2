/*
 * Places at most one crystal coffer under one of the configured positions when the scene wakes.
 * When AnimationHelper.CrystalAvailable reports true, a new position is rolled and its index, name
 * and time are saved to local settings. Otherwise the saved index is reused, so the coffer
 * reappears at the same spot until CrystalCoffer sets the index to -1.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusCrystalController : MonoBehaviour 
{
    public GameObject crystalCofferPrafab;
    public List<Transform> cofferPositions;

    void Awake()
    {
        UpdateCrystalCoffers();
    }

    void UpdateCrystalCoffers()
    {
        Transform position = null;
        string positionName = null;

        if (AnimationHelper.CrystalAvailable())
        {
            int index = Random.Range(0, cofferPositions.Count);
            position = cofferPositions[index];
            positionName = position.name;

            AccountState.LocalSettings.BonusCrystalSpawnIndex = index;
            AccountState.LocalSettings.BonusCrystalSpawnName = positionName;
            AccountState.LocalSettings.DiamondTime = Obravel.Common.CustomDate.Now;
        }
        else
        {
            int index = AccountState.LocalSettings.BonusCrystalSpawnIndex;

            if(index != -1 && index < cofferPositions.Count)
            {
                position = cofferPositions[index];
                positionName = AccountState.LocalSettings.BonusCrystalSpawnName;
            }
        }

        // The saved name must still match the transform's name, so a changed position list does
        // not spawn the coffer at a different spot.
        if (position != null && positionName != null && position.name.Equals(positionName))
        {
            GameObject tmpCoffer = Instantiate(crystalCofferPrafab, position.position, position.rotation) as GameObject;
            tmpCoffer.transform.parent = position;

            //Диамонд который получим должна выпадать изнутри сундука.
            tmpCoffer.GetComponent<CrystalCoffer>().diamondSpwanPosition = position.FindChild("DiamondPosition").position;
        }
    }
}
