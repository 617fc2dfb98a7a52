/*
 * A digit without animation: each update sets the UV offset at once from its own digit plus a
 * fraction from lastDigit, and Initialize also shifts all UVs sideways once.
 */
using System;
using UnityEngine;

#pragma warning disable 168, 219
[Serializable]
public class WhiteOdometerDigit : OdometerDigit
{
    public override void Initialize(int index)
    {
        base.Initialize(index);
        PaintWhite();
    }

    public override void ManualUpdate(string distance, int lastDigit)
    {
        int digit = (int) char.GetNumericValue(distance[Index]);
        // For example, digit 3 with lastDigit 5 gives 2.026668 + 0.33778 = 2.364448.
        UpdateOffset(digit * 0.675556f + lastDigit * 0.067556f);

        Number = digit;
    }

    private void PaintWhite()
    {
        Vector2[] uv = Mesh.uv;
        for (int i = 0; i < uv.Length; i++)
        {
            uv[i].x += 1.25f;
        }
        Mesh.uv = uv;
    }
}
