/*
 * Route target: either an NPC, whose location comes from its Location extension, or a bare
 * location; the location defaults to Home.
 */
using Common.Types;
using Epic.Data.Common.QuestModel;
using Pathfinding;

public class RoutingDestination
{
    public NpcType npc;
    public LevelProgressType location = LevelProgressType.Home;

    public RoutingDestination(NpcType npc)
    {
        location = npc.Location();
        this.npc = npc;
    }

    public RoutingDestination(LevelProgressType location)
    {
        this.location = location;
    }
}
