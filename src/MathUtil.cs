using UnityEngine;

/// Class that contains math functions used by other scripts.
internal static class MathUtil
{
    /// <summary>
    /// returns interpolated value for x/in0..in1 in out0..out1.
    /// </summary>
    public static float RemapInterval(float x, float in0, float in1, float out0, float out1)
    {
        // Unclamped, so x outside in0..in1 extrapolates; for example x=15 over 0..10 onto 0..100
        // gives 150. in0 == in1 divides by zero and yields NaN or infinity.
        return Mathf.Lerp(out0, out1, (x - in0) / (in1 - in0));
    }


    /// <summary>
    /// Same remap but the fraction is clamped to 0..1, so the result stays between out0 and out1;
    /// for example x=15 over 0..10 onto 0..100 gives 100.
    /// </summary>
    public static float RemapIntervalClip(float x, float in0, float in1, 
                                          float out0, float out1)
    {
        return Mathf.Lerp(out0, out1, Mathf.Clamp((x - in0) / (in1 - in0), 0f, 1f));
    }


    /// <summary>
    /// Wraps the angle by at most one turn before clamping, so -370 becomes -10 and 370 becomes 10;
    /// values beyond ±720 are still outside that band when clamped.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
        {
            angle += 360;
        }
        if (angle > 360)
        {
            angle -= 360;
        }
        return Mathf.Clamp(angle, min, max);
    }


    /// <summary>
    /// Returns on which side of fwd the targetDir lies: left, right or neither.
    /// </summary>
    /// <param name="fwd">Forward vector to compare with the targetDir.</param>
    /// <param name="targetDir">Target direction from which to calculate the anlge</param>
    /// <param name="up">Up direction othogonal to the plane in andgle will be calculated.</param>
    /// <returns>1 if targetDir is to the left of fwd, -1 if targetDir is to the right of fwd, 0 if parallel.</returns>
    public static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        // compare crossproduct with orthogonal up axis.
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        // The sign of the dot product tells which side of fwd targetDir lies on, taking up as the
        // plane normal. A zero result means parallel, anti-parallel, or up lying in the
        // fwd/targetDir plane.
        float dir = Vector3.Dot(perp, up);

        if (dir > 0.0f)
        {
            return 1.0f;
        }
        else if (dir < 0.0f)
        {
            return -1.0f;
        }
        else
        {
            return 0.0f;
        }
    }



    /// <summary>
    /// returns angle between the given vectors in [0, 360] degrees. (ContinuousDeviationAngle)
    /// </summary>
    /// <param name="fwd">Forward vector.</param>
    /// <param name="targetDir">Vector that should be compared to the Forward vector.</param>
    /// <param name="up">Up direction orhogonal to the plane in which angle should be calculated.</param>
    /// <returns>Angle of the range 0 to 360 degrees from between the fwd and targetDir</returns>
    public static float ContinousAngle(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        float angle = Vector3.Angle(fwd, targetDir);

        // Vector3.Angle only returns 0..180, so the right-hand side is mirrored. A target 90
        // degrees to the right gives 270.
        if (AngleDir(fwd, targetDir, up) == -1.0f)
        {
            // Parallel or anti-parallel inputs get 0 from AngleDir and keep the raw angle, so
            // straight behind gives 180.
            return 360f - angle; // difference between 360 and angle enclosed.
        }
        return angle;
    }


    /// <summary>
    /// Returns the parallel component of a vector to an other vector projecting it.
    /// </summary>
    /// <param name="n">Vector to be projected on different vector.</param>
    /// <param name="unitBasis">Unit vector on the other vector.</param>
    public static Vector3 ParallelComponent(Vector3 n, Vector3 unitBasis)
    {
        // unitBasis must have unit length; otherwise the result is scaled by its squared length.
        var projection = Vector3.Dot(n, unitBasis);
        return unitBasis * projection;
    }


    /// <summary>
    /// Returns the perpendicular component of the input relative to the reference vector
    /// </summary>
    /// <param name="n">The input vector we want to get the perpendicular component for</param>
    /// <param name="unitBasis">Reference vector</param>
    public static Vector3 PerpendicularComponent(Vector3 n, Vector3 unitBasis)
    {
        // n minus its projection, so the two components add back to n exactly.
        return n - ParallelComponent(n, unitBasis);
    }


    /// <summary>
    /// Returns n unchanged when it is no longer than maxLength, otherwise rescales it to exactly
    /// maxLength. Comparing squared lengths avoids a square root in the common case. For example
    /// (3,4,0) with max 2.5 gives (1.5,2,0).
    /// </summary>
    public static Vector3 TruncateLength(Vector3 n, float maxLength)
    {
        var maxLengthSquared = maxLength * maxLength;
        var vectorLengthSquared = (n.x * n.x + n.y * n.y + n.z * n.z);
        if (vectorLengthSquared <= maxLengthSquared)
        {
            return n;
        }
        else
        {
            return (n * (maxLength / Mathf.Sqrt(vectorLengthSquared)));
        }
    }


    /// <summary>
    /// cosineOfConeAngle is the cosine of the cone's half-angle, and basis must be a unit vector.
    /// The result keeps the source's length.
    /// </summary>
    public static Vector3 LimitMaxDeviationAngle(Vector3 source, float cosineOfConeAngle, Vector3 basis)
    {
        return LimitDeviationAngle(true,    // force source INSIDE cone
                                   source, cosineOfConeAngle, basis);
    }


    public static Vector3 LimitMinDeviationAngle(Vector3 source, float cosineOfConeAngle, Vector3 basis)
    {
        return LimitDeviationAngle(false, // force source OUTSIDE cone
                                   source, cosineOfConeAngle, basis);
    }


    /// <summary>
    /// true clamps source into the cone around basis, false pushes it out onto the cone's surface.
    /// </summary>
    static Vector3 LimitDeviationAngle(bool insideOrOutside, Vector3 source,
                                       float cosineOfConeAngle, Vector3 basis)
    {
        // immediately return zero length input vectors.
        float sourceLength = source.magnitude;
        // Zero length cannot be normalised, so it is returned as is rather than dividing by zero.
        if (sourceLength == 0)
        {
            return source;
        }

        // measure the angular diviation of "source" from "basis".
        var direction = source / sourceLength;
        // Since direction is unit length and basis is assumed unit length, this dot product is the
        // cosine of the deviation angle.
        var cosineOfSourceAngle = Vector3.Dot(direction, basis);

        // Simply return "source" if it already meets the angle criteria.
        // in- or outside of the given angle?
        if (insideOrOutside)
        {
            // source vector is already inside the cone, return it.
            if (cosineOfSourceAngle >= cosineOfConeAngle)
            {
                return source;
            }
        }
        else
        {
            // source vector is already outside the cone, return it.
            if (cosineOfSourceAngle <= cosineOfConeAngle)
            {
                return source;
            }
        }

        // find the portion of "source" that is perpendicular to "basis"
        var p = PerpendicularComponent(source, basis);

        // normalize that perpendicular
        var unitPerp = p.normalized;

        // construct a new vector whose length equals the source vector,
        // and lies on the intersection of a plane (formed the source and
        // basis vectors) and a cone (whose axis is "basis" and whose
        // angle corresponds to cosineOfConeAngle)
        var perpDist = Mathf.Sqrt(1 - (cosineOfConeAngle * cosineOfConeAngle));
        // When source is parallel to basis, the perpendicular is zero and normalises to zero, so
        // the result lies along basis instead of on the cone.
        var c0 = basis * cosineOfConeAngle;
        var c1 = unitPerp * perpDist;
        // For example, a cone cosine of 0.8 gives perpDist 0.6, so a length-5 source becomes
        // basis*4 plus unitPerp*3.
        return (c0 + c1) * sourceLength;
    }


    /// <summary>
    /// Returns the different steps that can be used to interpolate a Hermite spline.
    /// </summary>
    /// <param name="t"> Time at which the interpolation point hermite is to be evaluated</param>
    /// <param name="h1">first output value</param>
    /// <param name="h2">second output value</param>
    /// <param name="h3">third output value</param>
    /// <param name="h4">fourth output value</param>
    public static void Hermite(float t, out float h1, out float h2, out float h3, out float h4)
    {
        // Cubic Hermite basis weights for t in 0..1. h1 and h2 weight the start and end points, h3
        // and h4 the start and end tangents. At t=0 they are 1,0,0,0 and at t=1 they are 0,1,0,0.
        var tt = t * t;
        var ttt = t * tt;
        h1 = 2f * ttt - 3f * tt + 1f;
        h2 = -2f * ttt + 3f * tt;
        h3 = ttt - 2f * tt + t;
        h4 = ttt - tt;
    }


    /// <summary>
    /// Shuffle an array.
    /// For example, int[] deck = {0,1,2,3,4,5,6,7,8,9 ...};
    /// </summary>
    /// <param name="arr">The array to be shuffled.</param>
    public static void ShuffleIntArray(int[] arr)
    {
        // Fisher-Yates shuffle in place. The upper bound of the int overload of Random.Range is
        // exclusive, so i+1 lets an element stay where it is. Arrays of length 0 or 1 are left
        // untouched.
        for (var i = arr.Length - 1; i >= 1; i--)
        {
            var j = Random.Range(0, i + 1);
            if (j != i)
            {
                var temp = arr[i];
                arr[i] = arr[j];
                arr[j] = temp;
            }
        }
    }
}
