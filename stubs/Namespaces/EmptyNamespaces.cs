// Stand-in for outside libraries whose namespaces the game imports but uses nothing from: MonsterLove
// StateMachine, A* Pathfinding Project (Pathfinding), Radical's A* add-on, Com.Ericmagnuson.Unity, Mono.Rocks.
namespace MonsterLove.StateMachine { }
namespace Pathfinding { }
namespace Radical.AstarPathfindingProject.Path { }
namespace Radical.AstarPathfindingProject.GridGraphs { }
namespace Com.Ericmagnuson.Unity { }
namespace Mono.Rocks { }
