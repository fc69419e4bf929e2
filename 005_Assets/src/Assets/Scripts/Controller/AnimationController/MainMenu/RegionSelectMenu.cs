using UnityEngine;

/// <summary>MainMenu's server region choice (a section ChooseHeroMenu holds); the region used is PhotonSettings'.</summary>
public class RegionSelectMenu : MonoBehaviour
{
}
