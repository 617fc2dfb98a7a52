/*
 * Shakes a set of ground blocks and then drops them out of view when triggered, and puts them back
 * on reset. Start records each block's local position and renderer, then registers with the
 * enclosing track segment. Trigger runs the shake coroutine, which starts the fall when it ends;
 * ManualReset stops both and restores positions by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class GroundFall : MonoBehaviour, IResettable, ITriggerable
{
    [SerializeField]
    private List<Transform> blocks;
    [SerializeField]
    private float fallSpeed;
    [SerializeField]
    private TriggerFall triggerFall;

    //movement controller fields
    [SerializeField]
    private float duration;
    [SerializeField]
    private float timeGap;
    [SerializeField]
    private float smoothness;
    [SerializeField]
    private float distance;
    [SerializeField]
    private float speed;

    /// <summary>
    /// Filled in the same order as blocks, so defaultPos[i] belongs to blocks[i]; both lists exist
    /// only after Start.
    /// </summary>
    private List<Renderer> meshes;
    private List<Vector3> defaultPos;
    private float shakeTimeElapsed;
    private float fallTimeElapsed;

    // Use this for initialization
    void Initializer()
    {
        meshes  = new List<Renderer>();
        defaultPos = new List<Vector3>();
        
        foreach (Transform child in blocks)
        {
            defaultPos.Add(child.localPosition);
            meshes.Add(child.renderer);
            
        }
    }

    IEnumerator MoveGround()
    {
        // Each target sits half a block's height below the viewport's bottom edge, so the block's
        // top ends at that edge.
        float destinationY = Camera.main.ViewportToWorldPoint(new Vector3(0f, 0f, 0f)).y;
        
        // Each frame the lerp covers a fixed fraction of the remaining gap, so blocks only
        // approach the target; the loop stops after three seconds.
        while (fallTimeElapsed < 3)
        {
            fallTimeElapsed += Time.deltaTime;
            foreach (Transform child in blocks)
            {
                child.position =  Vector3.Lerp
                                  (child.position, new Vector3
                                   (child.position.x, destinationY - Mathf.Abs(child.renderer.bounds.max.y - child.renderer.bounds.min.y)/2,
                                    child.position.z), fallSpeed*smoothness);
            }
            yield return null;
        }
        fallTimeElapsed = 0;
    }
   
   

    IEnumerator MovementController()
    {
      
        // Checked only before each up-down pair: with duration 1 and timeGap 0.3 the pairs end at
        // 0.6 and 1.2, so shaking lasts 1.2 seconds.
        while (shakeTimeElapsed < duration)
        {
            // Each half-shake counts the timeGap it waits, so the shake lasts about duration.
            shakeTimeElapsed += timeGap;
                ShakeGround(distance);
                yield return new WaitForSeconds(timeGap);
                shakeTimeElapsed += timeGap;
                ShakeGround(distance * -1);
                yield return new WaitForSeconds(timeGap);
        }

        StartFall();

        
        shakeTimeElapsed = 0;
    }

    public void Register()
    {
        TrackSegment segment = this.FindTrackSegmentParent();
        segment.Register(this);
    }

    public void ManualReset()
    {
        // A shake or fall still running would move the blocks on after the reset.
        StopAllCoroutines();
        shakeTimeElapsed = 0;
        fallTimeElapsed = 0;
        for (int i = 0; i < blocks.Count; i++)
        {
            blocks[i].localPosition = defaultPos[i];

        }

    }

    void ShakeGround(float distance)
    {
        foreach (var mesh in meshes) {

            // Moves speed times smoothness of the distance, e.g. 0.5 of 0.2 is 0.1 units per
            // half-shake.
            mesh.transform.position = Vector3.Lerp(mesh.transform.position,
                        new Vector3(mesh.transform.position.x,
                        mesh.transform.position.y + distance,
                        mesh.transform.position.z), speed * smoothness);
        }

    }


    void Start()
    {
        Initializer();
        Register();
    }

    void StartFall()
    {
        StartCoroutine(MoveGround());
    }

  public void Trigger()
    {
        StartCoroutine(MovementController());
    }

}
