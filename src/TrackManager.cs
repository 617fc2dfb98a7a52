/*
 * Controls zone changes along the track and owns the object pools filled through the floor
 * generator. Awake registers the instance with MasterSceneController, builds nine pools keyed by
 * ZoneFloorPair and initializes the soul pool, while Start fetches the chassis and parallax
 * manager. SetRandomZone picks a different zone and remembers the previous one. ApplyCurrentZone
 * then pushes the current zone to parallax, night vision and chassis colour and releases entities
 * left from the previous zone. ManualReset and Resume return everything to the default zone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrackManager : MonoBehaviour {

    [SerializeField]
    private ZoneType defaultZone = ZoneType.Hell;

    [SerializeField]
    private SoulPool soulPool;

    [SerializeField]
    private List<ZoneType> activeZones;
    public Pool<FloorSegment, ZoneFloorPair> FloorPool { get; private set; }
    public Pool<HookableZone, ZoneFloorPair> HookablePool { get; private set; }
    public Pool<FallHelper, ZoneFloorPair> FallHelperPool { get; private set; }
    public Pool<Obstacle, ZoneFloorPair> ObstaclePool { get; private set; }
    public Pool<SoulCluster, ZoneFloorPair> SoulClusterPool { get; private set; }
    public Pool<Decoration, ZoneFloorPair> DecorationPool { get; private set; }
    public Pool<ZoneEntity, ZoneFloorPair> ZoneEntityPool { get; private set; }
    public Pool<PowerUp, ZoneFloorPair> PowerUpPool { get; private set; }
    public Pool<TextTarget, ZoneFloorPair> TextTargetPool { get; private set; }

    public SoulPool SoulPool { get { return soulPool; } }

    /// <summary>
    /// lastZone is set only by SetRandomZone and read by ReleaseLastZoneEntities.
    /// </summary>
    private ZoneType currentZone, lastZone;
    public ZoneType CurrentZone { get { return currentZone; }
                                  set { currentZone = value; } }

    [SerializeField]
    private FloorGenerator floorGenerator;
    public FloorGenerator FloorGenerator { get { return floorGenerator; } }
    private ParallaxManager parallaxManager;
    private NightVision nightVision;
    private Chassis chassis;

    /// <summary>
    /// Needs Start to have run, because parallaxManager and chassis are assigned only there; call
    /// it after SetRandomZone so that lastZone names the zone being left.
    /// </summary>
    public void ApplyCurrentZone() {

        parallaxManager.SetSetup(CurrentZone);
        ReleaseLastZoneEntities();
        nightVision.SetZone(CurrentZone);
        if (CurrentZone == ZoneType.CityTop) {
            chassis.SetMaterialsColor(Color.black);
        } else {
            chassis.SetMaterialsColor(Color.white);
        }
        
        

    }

    private void Awake() {
        MasterSceneController.Instance.TrackManager = this;

        FloorPool = new Pool<FloorSegment, ZoneFloorPair>();
        HookablePool = new Pool<HookableZone, ZoneFloorPair>();
        FallHelperPool = new Pool<FallHelper, ZoneFloorPair>();
        ObstaclePool = new Pool<Obstacle, ZoneFloorPair>();
        SoulClusterPool = new Pool<SoulCluster, ZoneFloorPair>();
        DecorationPool = new Pool<Decoration, ZoneFloorPair>();
        ZoneEntityPool = new Pool<ZoneEntity, ZoneFloorPair>();
        PowerUpPool = new Pool<PowerUp, ZoneFloorPair>();
        TextTargetPool = new Pool<TextTarget, ZoneFloorPair>();

        soulPool.Initialize();
        nightVision = MasterSceneController.Instance.GUIData.NightVision;
    }

    /// <summary>
    /// Restores the default zone, resets the listed pools, then the floor generator; it also
    /// depends on Start having set parallaxManager.
    /// </summary>
    public void ManualReset() {
        CurrentZone = defaultZone;
        parallaxManager.SetSetup(defaultZone);
        FloorPool.ManualReset(true, true);
        FallHelperPool.ManualReset(true, true);
        ObstaclePool.ManualReset(true, true);
        SoulClusterPool.ManualReset(true, true);
        DecorationPool.ManualReset(true, true);
        ZoneEntityPool.ManualReset(true, true);
        PowerUpPool.ManualReset(true, true);
        TextTargetPool.ManualReset(true, true);
        floorGenerator.ManualReset();
    }

    public void ReleaseLastZoneEntities() {
        // Counting down keeps the indices not yet visited valid should Release shrink Elements.
        for (int i = ZoneEntityPool.Elements.Count - 1; i >= 0; i--) {
            var entity = ZoneEntityPool.Elements[i];
            if (entity.CurrentKey.zoneType == lastZone)
                entity.Release(true);
        }
    }

    public void Resume() {
        ManualReset();
        floorGenerator.Resume();
    }

    public void SetRandomZone() {
        // The int overload of Range excludes its upper bound, so this draws 0 to Count-2, and
        // bumping draws at or past the current zone's index skips it: with four zones and the
        // current at index 1, draws 0, 1, 2 become 0, 2, 3.
        int randomIndex = UnityEngine.Random.Range(0, activeZones.Count - 1);
        if (randomIndex >= activeZones.IndexOf(CurrentZone))
            randomIndex++;
        lastZone = CurrentZone;
        CurrentZone = activeZones[randomIndex];
        floorGenerator.ZoneIterations = 0;
        floorGenerator.ZoneTransitions++;

        // Decorations are locked in CityTop and in every zone from the fourth transition on.
        if (CurrentZone == ZoneType.CityTop || this.FloorGenerator.ZoneTransitions > 3) {
            FloorGenerator.LockPool(PoolType.Decoration);
        } else {
            FloorGenerator.UnlockPool(PoolType.Decoration);
        }

        ObstaclePool.UpdateZoneTransitions(floorGenerator.ZoneTransitions);
    }

    public void Stop() {
        floorGenerator.Stop();
    }

    private void Start() {
        chassis = MasterSceneController.Instance.Chassis;
        parallaxManager = MasterSceneController.Instance.ParallaxManager;
        parallaxManager.Initialize();
    }

}
