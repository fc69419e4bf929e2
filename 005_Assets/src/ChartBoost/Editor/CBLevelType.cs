using UnityEngine;

namespace ChartboostSDK
{
	public enum CBLevelType
    {
        HIGHEST_LEVEL_REACHED = 1, // Generic progress tied to the achievement of a predefined milestone like reaching a player or item level
        CURRENT_AREA, // Tied to a specific game component like your currency, a hero, or a zone like “Isle of Woe”
        CHARACTER_LEVEL, // A tight loop based level progression gameplay system like experience points or player levels
        OTHER_SEQUENTIAL, // Generic, sequentially oriented progress that doesn’t fit well with any of the other defined levelTypes
        OTHER_NONSEQUENTIAL // Like the other sequential type, except that the measured achievements don’t necessarily need to occur in order
	}
}
