/*
 * Keys for stored data, with None at 0 and Special set to 2, so no member has the value 1.
 */
namespace FiniteStateMachineList
{
	public enum StateDataID
	{ 
        None = 0,

        Special = 2,
		/// <summary>
		/// Members after Special count up implicitly from HoldPosition 3 to Npc 23, so inserting a
		/// member shifts every later value.
		/// </summary>
		HoldPosition,
		ForcedPosition,
        ForcedRotation,
        HoldRotation,
        LastForcedPosition,
        ClickPosition,
        KnockBackAmount,
        DestructableObj,
        EvasionDirection,
        LastHomePosition,
        SelectedHero,
        ScreenName,
        NpcPosition,
        ClickTime,
        Killer,
        DestructableObjPosition,
        NetworkPosition,
        RandomForSpecial,
        SectorForSpecial,
        ParameterForSpecial,
        Npc,
	}
}
