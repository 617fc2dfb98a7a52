using UnityEngine;

/// <summary>
/// Base for pooled track pieces; subclasses fill Keys in InitializePoolKeys, which Awake calls.
/// </summary>
public class TrackElement : MonoBehaviour, IResettable, IPoolElement<ZoneFloorPair>
{
	[SerializeField] private ZoneType[] allowedZones;
	[SerializeField] private int minimumZoneIterations;
	[SerializeField] private bool addToPool = true;


	protected bool AddToPool => addToPool;


	protected ZoneType[] AllowedZones => allowedZones;


	public ZoneFloorPair[] Keys { get; protected set; } // Keys that should be associated with this element, if more than one then the element will get added to several object pools.

	public ZoneFloorPair CurrentKey { get; set; } // Think of the key (that is, Current Key) as of which object pool we retrieved this from in Pool.GetRandom()


	protected TrackManager TrackManager { get; private set; }

	protected FloorGenerator FloorGenerator { get; private set; }

	protected MainCamera MainCamera { get; private set; }


	/// <summary>
	/// Cached Transform component of the game object.
	/// </summary>
	public Transform Transform { get; private set; }


	public int MinimumZoneIterations => minimumZoneIterations; // Minimum number of iterations that have to be reached before this element can be reactivated (Floor) or zone transitioned (ZoneEntity).


	/// <summary>
	/// Called by the manager that retrieved the element, after setting position, orientation, etc., but before enabling it.
	/// Override and call base to initialize.
	/// </summary>
	public virtual void Activate()
	{

	}


	/// <summary>
	/// Caches shared managers before InitializePoolKeys so subclasses can use them while building
	/// keys.
	/// </summary>
	protected virtual void Awake()
	{
		TrackManager = MasterSceneController.Instance.TrackManager;
		FloorGenerator = TrackManager.FloorGenerator;
		MainCamera = MasterSceneController.Instance.MainCamera;

		Transform = transform;

		// With no allowed zones the element gets no keys and can never be drawn by key.
		if(allowedZones.Length == 0)
			Debug.LogWarning("TrackElement is not allowed in any zone type: " + this);

		InitializePoolKeys();
	}


	protected virtual void InitializePoolKeys()
	{

	}


	public virtual void ManualReset()
	{

	}


	/// <summary>
	/// Called by the manager that retrieved the element before deactivating, to automatically add the element to its appropriate pool when it is reset.
	/// Override and call base to apply any other behavior.
	/// </summary>
	/// <param name="force">If true, it will deactivate even when the element is static/permanent and doesn't normally reset.</param>
	public virtual void Release(bool force = false)
	{

	}


	protected virtual void Start()
	{
		
	}
}
