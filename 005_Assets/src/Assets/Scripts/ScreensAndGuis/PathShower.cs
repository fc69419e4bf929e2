/*
 * A singleton that points an arrow along a NavMesh path from the hero to a target, stepping
 * through navigationPoints in order. Update recomputes the path at most every 0.3 seconds; when
 * the hero comes within stoppingDistance it moves to the next point, or hides the arrow and raises
 * onTargetAchieve after the last one. Static members all act on the shared instance, and ShowArrow
 * and SetNavigationPoints dereference it without a null check, so Awake or Instance must have run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Classes;

public class PathShower : MonoBehaviour
{
	private const float TIME_UPDATE = 0.3f;	
	public OnTargetAchieve onTargetAchieve;

	public GameObject arrowPrefab;
	[SerializeField]
	private	GameObject arrow;
	private Transform target;
	private bool doNotShowPath;
	public List<Transform> navigationPoints = new List<Transform>();
	private int currentPoint;
	public float stoppingDistance =	2.0f;
	
	private	static PathShower instance;
	
	private float _lastTimeUpdate;
	private NavMeshPath _path;

	private int Layer { get; set; }

	private NavMeshPath Path
	{
		get
		{
			if(_path == null)
			{
				_path = new NavMeshPath();
			}
			return _path;
		}
	}
	
	private void Awake()
	{
		// Only the duplicate component is destroyed, not its GameObject.
		if (instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		
		if(instance == null)
		{
			instance = this;
			Initialize();
		}
	}
	
	private void Initialize()
	{
		if(navigationPoints.Count > 0)
		{
			// Post-increment takes index 0 as the target and leaves currentPoint at 1, so Update
			// continues from the second point.
			Target = navigationPoints[currentPoint++];
			ShowArrow();
		}
		else
		{
			HideArrow();
		}

		// Area mask of the three named NavMesh layers, passed to CalculatePath.
		Layer = 1 << NavMesh.GetNavMeshLayerFromName("Default") | 1 << NavMesh.GetNavMeshLayerFromName("Door1") | 1 << NavMesh.GetNavMeshLayerFromName("Door");
	}

	public static Transform Target
	{
		get
		{
			return instance.target;
		}
		
		set
		{
			instance.target = value;
			
			if(instance.target == null)
			{
				instance.Arrow.SetActive(false);
			}
		}
	}

	private GameObject Arrow
	{
		get
		{
			if(arrow == null)
			{
				arrow = GameObject.Find("arrowTarget");
				if(arrow == null)
				{
					arrow = Instantiate(arrowPrefab) as GameObject;
					arrow.name = "arrowTarget";
				}
			}
			// Still null only if the prefab is unset too.
			if(arrow == null)
			{
				Obravel.Logger.Log.e("Could no arrow");

			}
			return arrow;
		}
	}

	public static void HideArrow()
	{
		if(null != instance)
		{
			instance.Arrow.SetActive(false);
			instance.doNotShowPath = true;
		}
	}

	public static void ShowArrow()
	{
		instance.doNotShowPath = false;
	}

	public static void SetNavigationPoints(List<Transform> points)
	{
		instance.navigationPoints = points;
		instance.currentPoint = 0;

		// With an empty list the previous target is kept.
		if(instance.currentPoint < instance.navigationPoints.Count)
		{
			Target = instance.navigationPoints[instance.currentPoint];
		}
	}
	
	public static PathShower Instance
	{
		get
		{
			if(instance == null)
			{
				var pathShowerPrefab = Resources.Load("PathShower") as GameObject;
				var pathShowerObject = Instantiate(pathShowerPrefab) as GameObject;
				// Instantiate runs Awake on the new object, which may already have set and
				// initialized instance.
				if(instance == null)
				{
					instance = pathShowerObject.GetComponent<PathShower>();
					instance.Initialize();
				}
			}
			
			return instance;
		}
	}
	
	private void Update()
	{
		if(doNotShowPath || !target || Hero.instance == null)
		{
			return;
		}

		// Throttles path calculation; between recalculations the last path is reused, and a failed
		// calculation skips the rest of this frame.
		if (Time.time - _lastTimeUpdate > TIME_UPDATE)
		{
			_lastTimeUpdate = Time.time;
			if (!NavMesh.CalculatePath(Hero.Position, target.position, Layer, Path))
			{
				return;
			}
		}

		if (Vector3.Distance(Hero.Position, target.transform.position) < stoppingDistance)
		{
			if(navigationPoints.Count > 0 && currentPoint < navigationPoints.Count)
			{
				Target = navigationPoints[currentPoint++];
			}
			else
			{
				Arrow.SetActive(false);
				if(onTargetAchieve != null)
				{
					onTargetAchieve(target.gameObject);
				}
			}

			return;
		}
		
		if(Path.status == NavMeshPathStatus.PathComplete && _path.corners.Length > 1)
		{
			for(int i = 0; i < _path.corners.Length - 1; i++)
			{
				Debug.DrawLine(Path.corners[i], Path.corners[i + 1], Color.green);
			}
			// Arrow follows the first path segment, the hero's immediate heading.
			LookArrow(Path.corners[1] - Path.corners[0]);
		}
	}
	
	private void LookArrow(Vector3 direction)
	{
		// An inactive arrow is snapped into place instead of being interpolated from a stale pose.
		bool firstTime = !Arrow.activeSelf;
		Arrow.SetActive(true);
		
		direction.y = 0;
		direction.Normalize();
		
		// Flattened direction puts the arrow 1.5 units ahead of the hero, just above its height.
		Vector3 newPosition = Hero.Position + direction * 1.5f;
		newPosition.y = Hero.Position.y + 0.05f;
		
		if(firstTime)
		{
			Arrow.transform.position = newPosition;
			Arrow.transform.rotation = Quaternion.LookRotation(direction);
		}
		else
		{
			// Each frame closes 30% of the remaining gap: a gap of 1.0 becomes 0.7, then 0.49.
			Arrow.transform.position = Vector3.Lerp(Arrow.transform.position, newPosition, TIME_UPDATE);
			Quaternion rotationTo = Quaternion.LookRotation(direction);
			Arrow.transform.rotation = Quaternion.Lerp(Arrow.transform.rotation, rotationTo, TIME_UPDATE);
		}
	}
}
