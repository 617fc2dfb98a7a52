/*
 * Drives the grappling hook. It fires a chain from the muzzle to a hookable zone, animates it,
 * switches the player to swinging on contact and pulls it back otherwise. Shoot and UpdatePreview
 * scan the active HookablePool with the same geometric filter. ThrowChain enables the renderers
 * and runs Move. Move calls Hook once the hook is within 2 units, or ThrowChain falls back to
 * Retract if the player isn't hooked. UpdateChain stretches and rotates a chain transform between
 * muzzle and hook. The hookable flag permits one Hook per throw and is restored by Retract.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Grapple : MonoBehaviour
{
    private PlayerController playerController;
    private TrackManager trackManager;

    //Object References
    [SerializeField]
    private Transform gun;
    [SerializeField]
    private Transform arm;
    [SerializeField]
    private Renderer armRenderer;
    [SerializeField]
    private Transform muzzle;
    [SerializeField]
    private Transform chain;
    [SerializeField]
    private Transform chainPreview;
    private Chassis chassis;
    private Transform animationShoulder;
    [SerializeField]
    private Renderer grappleRenderer;
    private bool retracting;
    /// <summary>
    /// Set in Awake; toggled by Hook and SetRetracting.
    /// </summary>
    private DontGoThroughThings dontGoThroughThings;
    
    [SerializeField]
    private float maximumChainLength = 250;    
    /// <summary>
    /// Cleared by Hook so a throw switches to Swinging only once; restored by Retract or
    /// SetHookable.
    /// </summary>
    private bool hookable = true;

    public Transform Gun
    {
        get
        {
            return this.gun;
        }
    }

    public Transform Chain
    {
        get
        {
            return this.chain;
        }
    }

    public Transform ChainPreview
    {
        get
        {
            return this.chainPreview;
        }
    }

    /// <summary>
    /// Registers itself with MasterSceneController and hides everything at the muzzle. Scene
    /// references are resolved later, in Start.
    /// </summary>
    protected virtual void Awake()
    {
        MasterSceneController.Instance.Grapple = this;
        this.dontGoThroughThings = this.GetComponent<DontGoThroughThings>();
        this.ManualReset();
    }

    /// <summary>
    /// Places the hook at destination instantly (keeping its own z) and hooks without any travel.
    /// </summary>
    private void Connect(Vector3 destination)
    {
        this.chain.renderer.enabled = true;
        this.grappleRenderer.enabled = true;
        this.armRenderer.enabled = true;
        this.arm.position = this.animationShoulder.position + Vector3.forward;
        this.transform.SetPosition(destination.x, destination.y, this.transform.position.z);
        this.UpdateChain(this.chain, destination);
        this.Hook();
    }

    public void DisablePreview()
    {
        this.ChainPreview.renderer.enabled = false;
        this.armRenderer.enabled = false;
    }

    private void Hook()
    {        
        if (this.hookable)
        {
            this.hookable = false;
            this.dontGoThroughThings.enabled = false;
            this.playerController.SetMode(PlayerModeType.Swinging);
        }
    }

    public bool IsHookable()
    {
        return this.hookable;
    }

    public bool IsRetracting()
    {
        return this.retracting;
    }

    public void ManualReset()
    {
        Vector3 target = this.muzzle.position;
        this.transform.SetPosition(target.x, target.y, this.transform.position.z);
        this.chain.SetPosition(target.x, target.y, this.chain.position.z);
        this.chain.renderer.enabled = false;
        this.chainPreview.renderer.enabled = false;
        this.grappleRenderer.enabled = false;
        this.armRenderer.enabled = false;
    }

    /// <summary>
    /// Coroutine. Each frame t grows by deltaTime*speed/distance. With speed 2000 and distance 100
    /// at 60 fps, that is about 0.33 per frame. Lerp runs from the current position, so the hook
    /// closes in by a growing fraction. The loop stops once t reaches 1 or PlayerFlags.Hooked is
    /// set.
    /// </summary>
    private IEnumerator Move(Vector3 destination, bool movingDestination = false, float speed = 2.0f, bool extending = true)
    {
        float t = 0;
        this.arm.position = this.animationShoulder.position + Vector3.forward;
        this.transform.position = this.muzzle.position;
        float distance = Vector3.Distance(this.muzzle.position, destination);
        do
        {
            t += (Time.deltaTime * speed) / distance;
            if(movingDestination)
            {
                // With a moving destination the target is recomputed each frame,
                // maximumChainLength along the chassis up plus right from the arm, and arriving
                // there never hooks.
                destination = this.maximumChainLength * chassis.Transform.up;
                destination += this.maximumChainLength * chassis.Transform.right + this.arm.position;
            }
            Vector3 current = Vector3.Lerp(this.transform.position, destination, t);
            this.transform.position = current;
            this.UpdateChain(this.chain, destination);
            if (Vector3.Distance(current, destination) < 2.0f)
            {
                t = 1.0f;
                if(!movingDestination)
                    this.Hook(); 
            } else
                yield return null;
        } while (t < 1 && !PlayerFlags.Hooked);
    }

    /// <summary>
    /// Coroutine that follows a possibly moving transform. t grows by deltaTime*speed without
    /// dividing by distance. The chain is rescaled but not rotated.
    /// </summary>
    private IEnumerator Move(Transform destinationTransform, float speed = 2.0f, bool extending = true)
    {
        float t = 0;
        do
        {
            Vector3 destination = destinationTransform.position;
            this.arm.position = this.animationShoulder.position + Vector3.forward;
            t += Time.deltaTime * speed;
            Vector3 current = Vector3.Lerp(this.transform.position, destination, t);
            this.transform.position = current;
            this.UpdateChain(this.chain, destination, false);
            // Stops within 0.3 units, or when extending and the hook is farther than
            // maximumChainLength from the muzzle.
            if (Vector3.Distance(current, destination) < 0.3f)
                t = 1.0f;            
            else if (extending && Vector3.Distance(current, this.muzzle.position) > this.maximumChainLength)
                t = 1.0f;
            else
                yield return null;
        } while (t < 1 && !PlayerFlags.Hooked);
    }

    /// <summary>
    /// Ends any Move, ThrowChain or Retract still running when the object is disabled.
    /// </summary>
    private void OnDisable()
    {
        this.StopAllCoroutines();
    }

    /// <summary>
    /// Coroutine. It disables the collider and pulls the hook back to the muzzle with extending
    /// false, so the length cap doesn't apply. It skips the motion when inactive, then restores
    /// hookable and hides the chain, hook and arm.
    /// </summary>
    public IEnumerator Retract()
    {
        this.SetRetracting(true);
        this.collider.enabled = false;
        if (this.gameObject.activeSelf)
            yield return this.StartCoroutine(this.Move(this.muzzle.transform, 2.0f, false));
        PlayerFlags.Grappling = false;
        this.hookable = true;
        this.SetRetracting(false);
        this.chain.renderer.enabled = false;
        this.grappleRenderer.enabled = false;
        this.armRenderer.enabled = false;
    }

    public void SetHookable(bool hookable)
    {
        this.hookable = hookable;
    }

    public void SetRetracting(bool retracting)
    {
        this.retracting = retracting;
        // DontGoThroughThings stays off while retracting.
        this.dontGoThroughThings.SetEnabled(!retracting);
    }

    /// <summary>
    /// Returns true and starts a throw at the first zone that passes the filter, false if none
    /// does. While grounded, only zones marked HookableWhileGrounded count.
    /// </summary>
    public bool Shoot()
    {
        var activeElements = this.trackManager.HookablePool.ActiveElements;
        foreach (var hookableZone in activeElements)
        {
            if ((PlayerFlags.Grounded && hookableZone.HookableWhileGrounded) || !PlayerFlags.Grounded)
            {
                var sphere = hookableZone.Zone;

                var muzzlePosition = this.muzzle.position;
                var zonePosition = sphere.transform.position;
                if (muzzlePosition.IsWithinCircle(zonePosition, sphere.radius))
                {
                    var muzzleOffset = new Vector2(muzzlePosition.x - zonePosition.x, muzzlePosition.y - zonePosition.y);
                    // For example, muzzle (0,0) and zone (5,3) give offset (-5,-3), sum -8, and
                    // the zone is kept. Zone (-5,1) gives (5,-1), sum 4, and is skipped. The
                    // chassis must also not be past the zone centre in x.
                    if ((muzzleOffset.x + muzzleOffset.y) > 0)
                        continue;
                    var chassisPosition = this.chassis.Rigidbody.position;
                    if ((chassisPosition.x - zonePosition.x) > 0)
                        continue;

                    if (Singleton<SoundManager>.Instance != null)
                        Singleton<SoundManager>.Instance.Play(AudioType.GrappleHit);

                    this.ChainPreview.renderer.enabled = false;
                    this.armRenderer.sharedMaterial.color = Color.white;
                    this.StartCoroutine(this.ThrowChain(hookableZone.HookablePoint.position));
                    return true;
                }
            }
        }
        return false;
    }

    protected virtual void Start()
    {
        this.playerController = MasterSceneController.Instance.PlayerController;
        this.trackManager = MasterSceneController.Instance.TrackManager;
        this.chassis = MasterSceneController.Instance.Chassis;
        // Looks up a child by name under the player's animation transform. The arm is placed
        // relative to it throughout.
        this.animationShoulder = this.playerController.Animation.transform.FindChildByName("ombro");
    }

    /// <summary>
    /// Coroutine that throws toward a point diagonally up and forward from the arm, using the
    /// moving-target mode of Move.
    /// </summary>
    private IEnumerator ThrowChain()
    {
        Vector3 destination = this.maximumChainLength * chassis.Transform.up;
        destination += this.maximumChainLength * chassis.Transform.right;
        destination += this.arm.position;
        yield return this.StartCoroutine(this.ThrowChain(destination, true));
    }

    private IEnumerator ThrowChain(Vector3 destination, bool movingTarget = false)
    {
        this.ChainPreview.renderer.enabled = false;
        this.armRenderer.sharedMaterial.color = Color.white;
        this.chain.renderer.enabled = true;
        this.grappleRenderer.enabled = true;
        this.armRenderer.enabled = true;
        this.arm.position = this.animationShoulder.position + Vector3.forward;
        this.transform.position = this.muzzle.position + Vector3.forward;
        // Matches the destination's z to the hook so the distance in Move is measured in the x-y
        // plane.
        destination.z = this.transform.position.z;
        this.UpdateChain(this.chain, destination);
        this.dontGoThroughThings.PreviousPosition = this.transform.position;
        this.collider.enabled = true;
        // Speed 2000 with the distance-normalised step makes the throw nearly instant.
        yield return this.StartCoroutine(this.Move(destination, movingTarget, 2000));
        // A throw that ends unhooked is pulled back at once.
        if (!PlayerFlags.Hooked && this.gameObject.activeSelf)
            yield return this.StartCoroutine(this.Retract());
    }

    /// <summary>
    /// Rotates arm, hook and chain toward destination by the atan2 angle in degrees. It then scales
    /// the chain's x to the muzzle-to-hook distance divided by scaleRatio and centres it between
    /// them, 1 unit forward in z.
    /// </summary>
    public void UpdateChain(Transform chain, Vector3 destination, bool rotate = true, int scaleRatio = 1, int tilingRatio = -1)
    {
        if (rotate)
        {
            float angle = Mathf.Atan2(
                destination.y - this.arm.position.y,
                destination.x - this.arm.position.x) * 180 / Mathf.PI;
            var eulerAngles = new Vector3(0, 0, angle);
            this.arm.eulerAngles = eulerAngles;
            this.transform.eulerAngles = eulerAngles;
            chain.eulerAngles = eulerAngles;
        }

        var target = this.muzzle.position;
        target.z = this.transform.position.z;
        var distance = Vector3.Distance(target, this.transform.position)/scaleRatio;
        chain.SetLocalScaleX(distance);
        chain.position = (this.transform.position + target)/2 + Vector3.forward;

        // A tilingRatio of -1 means leave the texture tiling alone. For the preview, a distance of
        // 256 gives scale 256/128 = 2 and tiling 2*6 = 12. Editing sharedMaterial affects every
        // renderer sharing that material.
        if (tilingRatio != -1)
        {
            var tiling = chain.renderer.sharedMaterial.mainTextureScale;
            tiling.x = distance * tilingRatio;
            chain.renderer.sharedMaterial.mainTextureScale = tiling;
        }
    }

    /// <summary>
    /// Does nothing while a real chain is shown. Unlike Shoot, it has no grounded check and keeps
    /// the last matching zone rather than the first.
    /// </summary>
    public void UpdatePreview()
    {
        if (this.chain.renderer.enabled)
            return;
        var selected = default(HookableZone);
        var activeElements = this.trackManager.HookablePool.ActiveElements;
        foreach (var hookableZone in activeElements)
        {
            var sphere = hookableZone.Zone;
            var muzzlePosition = this.muzzle.position;
            var zonePosition = sphere.transform.position;
            if (muzzlePosition.IsWithinCircle(zonePosition, sphere.radius))
            {
                var muzzleOffset = new Vector2(muzzlePosition.x - zonePosition.x, muzzlePosition.y - zonePosition.y);
                if ((muzzleOffset.x + muzzleOffset.y) > 0)
                    continue;
                var chassisPosition = this.chassis.Rigidbody.position;
                if ((chassisPosition.x - zonePosition.x) > 0)
                    continue;

                selected = hookableZone;
            }
        }

        if (selected == null)
        {
            this.armRenderer.enabled = false;
            this.ChainPreview.renderer.enabled = false;
        }
        else
        {
            this.armRenderer.enabled = true;
            this.armRenderer.sharedMaterial.color = Color.green;
            this.ChainPreview.renderer.enabled = true;
            this.arm.position = this.animationShoulder.position + Vector3.forward;
            // The hook itself is moved to the selected zone centre so UpdateChain can draw the
            // preview chain up to it.
            this.transform.position = selected.Zone.transform.position;
            this.UpdateChain(this.ChainPreview, this.transform.position, true, 128, 6);
        }
    }
}
