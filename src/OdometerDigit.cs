/*
 * Shows one odometer digit by scrolling its mesh's UV y coordinates. Initialize gives the digit
 * its own mesh copy and records the default UVs and its position in the distance string, so it
 * must run before ManualUpdate. When the digit read from the string changes, ManualUpdate restarts
 * ChangeNumber, which lerps the offset toward targetNumber times 0.675556.
 */
using UnityEngine;
using System.Collections;

#pragma warning disable 168, 219
public class OdometerDigit : MonoBehaviour
{
    private int targetNumber;

    private MeshFilter MeshFilter { get; set; }
    protected Mesh Mesh { get; private set; }
    protected int Index { get; private set; }
    public int Number { get; protected set; }
    protected Vector2[] DefaultUV { get; private set; }

    private IEnumerator ChangeNumber()
    {
        Vector2[] uv = Mesh.uv;

        float progress = 0.0f;
        // The current offset is recovered from the first UV, because UpdateOffset sets each y to
        // its default minus the offset.
        float originalOffset = DefaultUV[0].y - uv[0].y;
        // For example, digit 3 gives 2.026668.
        float targetOffset = targetNumber * 0.675556f;
        float multiplier = 5.0f;
        // A smaller target, as when 9 goes to 0, first runs the offset up to 6.5 at ten times
        // deltaTime. It then restarts from -0.22 at the faster rate, so the offset keeps rising
        // and never runs backwards.
        if (targetOffset < originalOffset)
        {
            do
            {
                progress += Time.deltaTime * 10;
                UpdateOffset(Mathf.Lerp(originalOffset, 6.5f, progress));
                yield return null;
            }
            while (progress < 1.0f);

            originalOffset = -0.22f;
            progress = 0.0f;
            multiplier = 10.0f;
        }

        do
        {
            // At multiplier 5, progress reaches 1 after about 0.2 seconds; Lerp clamps progress,
            // so the last frame lands exactly on the target.
            progress += Time.deltaTime * multiplier;
            UpdateOffset(Mathf.Lerp(originalOffset, targetOffset, progress));
            yield return null;
        }
        while (progress < 1.0f);
    }

    public virtual void Initialize(int index)
    {
        Index = index;

        MeshFilter = GetComponent<MeshFilter>();
        // Instantiate copies the mesh, so this digit's UV edits do not change other objects that
        // share the asset.
        MeshFilter.mesh = Mesh = (Mesh) Instantiate(MeshFilter.mesh);
        DefaultUV = Mesh.uv;
    }

    public virtual void ManualUpdate(string distance, int lastDigit)
    {
        int digit = (int) char.GetNumericValue(distance[Index]);

        if (digit != Number)
        {
            targetNumber = digit;

            // Stopping first keeps two runs from writing the UVs at once; the new run starts from
            // wherever the old one left them.
            StopCoroutine("ChangeNumber");
            StartCoroutine("ChangeNumber");
        }

        // Number is set on every call, so the next frame compares against the digit that was just
        // read.
        Number = digit;
    }

    protected void UpdateOffset(float offset)
    {
        Vector2[] uv = Mesh.uv;
        for (int i = 0; i < uv.Length; i++)
        {
            uv[i].y = DefaultUV[i].y - offset;
        }
        Mesh.uv = uv;
    }
}
