/*
 * Every frame, casts a ray from this object toward the surface the player rides on and hands the
 * nearest ground hit to the player Shadow for sizing and placement. The ray points down unless
 * PlayerFlags.CanRideWalls is set, in which case it is derived from the controller's
 * ChopperNormal.
 */
using UnityEngine;

public class ShadowRay : MonoBehaviour
{
    [SerializeField] private Shadow playerShadow;
    
    private Vector3 rayDirection;
    private bool shadowHit;
    private PlayerController playerController;

    public Vector3 RayDirection
    {
        get { return rayDirection; }
        set { rayDirection = value; }
    }

    private void Awake()
    {
        rayDirection = Vector3.down;
    }

    private void Update()
    {
        UpdateShadow();
    }

    private void SetRayDirection(Vector3 chopperNormal)
    {
        if (PlayerFlags.CanRideWalls)
        {
            // A normal almost pointing left (x between -1 and -0.9) casts right, one almost
            // pointing right casts left, and any other normal casts straight against it.
            if (Math.Between(chopperNormal.x, -1.0f, -0.9f))
            {
                rayDirection = Vector3.right;
            }
            else if (Math.Between(chopperNormal.x, 0.9f, 1.0f))
            {
                rayDirection = Vector3.left;
            }
            else
            {
                // Normals in between are negated, so the ray goes into the surface.
                rayDirection = -chopperNormal;
            }
        }
        else
        {
            rayDirection = Vector3.down;
        }
    }

    private void Start()
    {
        playerController = MasterSceneController.Instance.PlayerController;
    }

    private void UpdateShadow()
    {
        Vector3 normal = playerController.ChopperNormal;
        SetRayDirection(normal);

        Ray ray = new Ray(transform.position, rayDirection);
        // Looks up to 1500 units against the ground mask and then keeps only colliders tagged
        // Ground.
        RaycastHit[] hits = Physics.RaycastAll(ray, 1500.0f, MasterSceneController.Instance.GroundMask);
        RaycastHit nearestHit = new RaycastHit();
        // With no hits at all, the shadow keeps its last size and position.
        shadowHit = hits.Length > 0;

        if (shadowHit)
        {
            float distance = 0.0f;
            float shortestDistance = float.MaxValue;

            foreach (RaycastHit hit in hits)
            {
                if (!hit.collider.CompareTag(Tag.Ground))
                {
                    continue;
                }

                distance = Vector3.Distance(hit.point, transform.position);
                if (distance < shortestDistance)
                {
                    shortestDistance = distance;
                    nearestHit = hit;
                }
            }

            // If every hit lacks the Ground tag, shortestDistance stays float.MaxValue and the
            // size clamps to minSize.x, while the default nearestHit has no collider, so
            // PlaceShadow leaves the position alone.
            playerShadow.ResizeShadow(shortestDistance);
            playerShadow.PlaceShadow(nearestHit);
        }
    }
}
