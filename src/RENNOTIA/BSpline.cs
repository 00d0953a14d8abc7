/*
 * Builds a cubic B-spline that passes through every given point and evaluates it for a parameter
 * from 0 to 1. The constructor does all the setup once. Chord-length parameters become a clamped
 * knot vector, both end tangents are estimated from parabolas through the three end points, and a
 * tridiagonal system yields the control points. ComputePosition evaluates the curve with de Boor's
 * scheme. Length and ComputPositionInTangentPlane build on it, and the latter keeps a cache window
 * between calls.
 */
using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// BSpline Curve
    /// </summary>
    public class BSpline
    {
        // Params
        private float[] Knots_ = null;
        /// <summary>
        /// ControlPoints_ holds the input count plus two points, and Knots_ holds that many plus
        /// four values. Both stay null if the constructor gets null or fewer than three points.
        /// </summary>
        private Vector3[] ControlPoints_ = null;

        // Properties
        private int CtrlNumber_ = 0;
        /// <summary>
        /// Cubic: each curve point blends four control points, and the knot vector opens with four
        /// zeros and closes with four ones.
        /// </summary>
        private const int OrderNumber_ = 4;
        private const int DIV = 10;
        private static readonly float TOLER = 1e-10f;

        public BSpline(Vector3[] discretePoints)
        {
            GenerateInterpolationCurve(discretePoints);
        }

        /// <summary>
        /// Sum of the 10 chords between samples at t = 0, 0.1, ..., 1. It is computed on first read
        /// and cached in _length, which starts negative.
        /// </summary>
        public float Length
        {
            get {
                if (_length < 0) {
                    _length = 0;
                    Vector3 p = ComputePosition(0);
                    for (int i = 1; i <= DIV; i += 1) {
                        Vector3 c = ComputePosition((float)i/DIV);
                        _length += (c - p).magnitude;
                        p = c;
                    }
                }
                return _length;
            }
        }
        private float _length = -1f;

        private Vector3[] C = new Vector3[OrderNumber_];

        /// <summary>
        /// 按 t 查找 knots
        /// </summary>
        private int GetIntervalIndex(float value)
        {
            // Binary search over the curve's spans 3..CtrlNumber_-1. A value equal to an interior
            // knot goes to the span on its left: with knots 0,0,0,0,1/3,1,1,1,1, t of 0.2 and 1/3
            // give 3, while 0.5 and 1 give 4.
            int iMin = OrderNumber_ - 1, iMax = CtrlNumber_;
            value -= TOLER;
            while (iMax - iMin > 1)
            {
                int m = (iMin + iMax) / 2;

                if (value <= Knots_[m] - TOLER)
                    iMax = m;
                else
                    iMin = m;
            }

            return iMin;
        }

        /// <summary>
        /// Computes the value of B-spline.
        /// </summary>
        public Vector3 ComputePosition(float value)
        {
            value = Mathf.Clamp01(value);
            int i, k;

            int iInterval = GetIntervalIndex(value);

            i = iInterval - OrderNumber_ + 1;
            for (i = iInterval - OrderNumber_ + 1; i <= iInterval; i++)
            {
                C[i - iInterval + OrderNumber_ - 1] = ControlPoints_[i];
            }

            // Three passes of de Boor's recurrence over the four control points copied into C.
            // Pass k blends each neighbouring pair C[j], C[j+1] with weights dL/dD and dN/dD,
            // which sum to 1, leaving 4-k points. After the third pass C[0] is the curve point.
            for (k = 1; k <= OrderNumber_ - 1; k++)
            {
                for (i = iInterval - OrderNumber_ + 1; i <= iInterval - k;
                      i++)
                {
                    float dL = Knots_[i + OrderNumber_] - value;
                    float dN = value - Knots_[i + k];
                    float dD = Knots_[i + OrderNumber_] - Knots_[i + k];
                    C[i - iInterval + OrderNumber_ - 1] =
                        (C[i - iInterval + OrderNumber_ - 1] * dL +
                        C[i - iInterval + OrderNumber_] * dN) * (1.0f / dD);
                }
            }
            return C[0];
        }

        /// <summary>
        /// Curve positions at both ends of a parameter window around the last fully computed value,
        /// already shifted by that call's offset. The -1 defaults keep the first call from hitting,
        /// since value is clamped to 0..1.
        /// </summary>
        private Vector3 cachePos1 = new Vector3();
        private Vector3 cachePos2 = new Vector3();
        private float cacheValue1 = -1;
        private float cacheValue2 = -1f;
        private float cacheInv = 1f;
        /// <summary>
        /// 在 T=value 的位置，设置空间位置和方向，沿切面方向 (x,y)=(right,up)
        /// </summary>
        public bool ComputPositionInTangentPlane(float value, 
            float x, float y, bool isReverse, Transform targetTransform, Vector3 base1, bool ignoreCache = false)
        {
            value = Mathf.Clamp01(value);
            // A hit sets only the position, blended linearly between the cached ends. It ignores
            // x, y, isReverse and base1 and leaves rotation unchanged. For example, window
            // 0.45..0.55 with cacheInv 10 and value 0.48 gives factor 0.3.
            if (!ignoreCache && cacheValue1 <= value && value <= cacheValue2) {
                float factor = (value - cacheValue1) * cacheInv;
                Vector3 vc = cachePos1*(1f-factor) + cachePos2* factor;
                targetTransform.position = vc;
                return true;
            }   
            Vector3 point = ComputePosition(value);
            // The window is value ± 0.05 clamped to 0..1: 0.5 gives 0.45..0.55 and cacheInv 10,
            // while 0.02 gives 0..0.07 and cacheInv about 14.3. The chord across the window serves
            // as the tangent direction.
            cacheValue1 = Mathf.Clamp01(value-0.05f);
            cachePos1 = ComputePosition(cacheValue1);
            cacheValue2 = Mathf.Clamp01(value+0.05f);
            cachePos2 = ComputePosition(cacheValue2);
            cacheInv = 1f / (cacheValue2 - cacheValue1);

            Vector3 dir = cachePos2 - cachePos1;
            dir.Normalize();

            if (Mathf.Abs(Vector3.Dot(dir, base1)) < 0.000001f) {
                base1.z += 0.001f;
                base1.Normalize();
            }

            // base2 is perpendicular to dir and base1. x moves along base1 and y along base2, and
            // the cached ends get the same shift so later hits keep it.
            Vector3 base2 = Vector3.Cross(dir, base1).normalized;
            Vector3 delta = base1 * x + base2 * y;

            point += delta;
            cachePos1 += delta;
            cachePos2 += delta;

            targetTransform.position = point;
            // The object faces along the curve, or against it when isReverse, with base1 as the up
            // hint. Returning false reports a full computation, while true above reports a cached,
            // position-only update.
            if (isReverse) {
                targetTransform.rotation = Quaternion.LookRotation(-dir, base1);
            } else {
                targetTransform.rotation = Quaternion.LookRotation(dir, base1);
            }

            return false;
        }


        /// <summary>
        /// s_i+1 - s_i = ||p_i+1 - p_i||
        /// </summary>
        private float[] ChordalParam(Vector3[] points)
        {
            // Gives each point a parameter in 0..1 proportional to the polyline length travelled
            // to reach it. Points at x = 0, 1 and 3 give 0, 1/3 and 1.
            float[] knots = new float[points.Length];
            for (var i = 0; i < knots.Length; ++i)
                knots[i] = 0;

            knots[knots.Length - 1] = 1;

            if (knots.Length == 2)
                return knots;

            float totalLength = 0;
            for (var i = knots.Length - 2; i >= 0; i--)
                totalLength += (points[i + 1] - points[i]).magnitude;

            float sum = 0;

            for (var i = 1; i < knots.Length - 1; i++)
            {
                sum += (points[i] - points[i - 1]).magnitude;
                knots[i] = sum / totalLength;
            }

            return knots;
        }

        private float[] CreateKnotsConsiderDrivatives(float[] p, int order)
        {
            // Put appropriate number of copies of zero in the beginning of
            // the sequence and total number is 'order';
            // Put appropriate number of copies of one in the end of the sequence
            // and the total number is 'order'
            // Total number of knots is 'order' + actual number of control points;
            int knotsN = p.Length + order + 2;
            var knots = new float[knotsN];

            for (int i = 0; i < knotsN; ++i)
            {
                knots[i] = 0;
            }

            for (var i = 0; i < order; i++)
            {
                knots[0 + i] = 0;
                knots[(knotsN - 1) - i] = 1;
            }

            // Only the interior parameters p[1]..p[count-2] become inner knots. Parameters 0, 1/3,
            // 1 give 0,0,0,0,1/3,1,1,1,1: nine knots for five control points.
            for (var i = order; i < knotsN - order; i++)
            {
                knots[i] = p[i - order + 1];
            }

            return knots;
        }

        /// <summary>
        /// Fits the quadratic Bezier from point0 to point2 that reaches point1 at t, the
        /// chord-length ratio. It returns the unit direction from point0 to that Bezier's middle
        /// control point, which is the parabola's direction at point0.
        /// </summary>
        private Vector3 EstimateParabolicTangent(Vector3 point0, Vector3 point1, Vector3 point2) //estimate tangent in interior vertices
        {
            //Let's find point on the parabola that touches the point 'point[i]'
            //and parameterize those  nodes with ts's.
            //Let's solve system of equations to find unknowns (t1):
            //(t0)^2*xp0 + (t0)(1-t0)*xp1 + (1-t0)^2*xp2 = point0.x;
            //(t1)^2*xp0+2*(t1)*(1-t1)*xp1+(1-t1)^2*xp2=point1.x;
            //(t2)^2*xp0+2*(t2)*(1-t2)*xp1+(1-t2)^2*xp2=point2.x;
            //and then find first derivative in t1.

            float t = (point0 - point1).magnitude / ((point0 - point1).magnitude + (point1 - point2).magnitude);

            // Solves point1 = (1-t)^2*point0 + 2t(1-t)*P + t^2*point2 for P on each axis. For
            // example, (0,0,0), (1,1,0), (2,0,0) give t 0.5, P (1,2,0) and the tangent (1,2,0)
            // normalised.
            float p1x = (point1.x - point0.x * (1 - t) * (1 - t) - point2.x * t * t) / (2 * t * (1 - t));
            float p1y = (point1.y - point0.y * (1 - t) * (1 - t) - point2.y * t * t) / (2 * t * (1 - t));
            float p1z = (point1.z - point0.z * (1 - t) * (1 - t) - point2.z * t * t) / (2 * t * (1 - t));

            Vector3 tangent = new Vector3(p1x - point0.x, p1y - point0.y, p1z - point0.z);

            var length = tangent.magnitude;
            if (length > TOLER)
                tangent *= 1.0f / length;

            return tangent;
        }

        /// <summary>
        /// Returns the span s with Knots_[s] &lt;= u &lt; Knots_[s+1], clamped to 3 at the start
        /// and CtrlNumber_-1 at the end. Unlike GetIntervalIndex, a u equal to an interior knot
        /// goes to the span on its right here.
        /// </summary>
        private int FindSpan(float u)
        {
            if (u <= Knots_[OrderNumber_ - 1])
                return OrderNumber_ - 1;

            if (u >= Knots_[CtrlNumber_])
                return CtrlNumber_ - 1;

            int low = OrderNumber_ - 1, high = CtrlNumber_;

            int mid = (low + high) / 2;

            while (u < Knots_[mid] || u >= Knots_[mid + 1])
            {
                if (u < Knots_[mid])
                    high = mid;
                else
                    low = mid;

                mid = (low + high) / 2;
            }

            return mid;
        }

        /// <summary>
        /// Fills coef[0..3] with the cubic basis values at u for control points span-3..span, using
        /// the triangular Cox-de Boor recurrence. saved carries each right-hand share into the next
        /// entry.
        /// </summary>
        private void BasisFuns(float u, float[] coef)
        {
            float[] deltaLeft = new float[OrderNumber_];
            float[] deltaRight = new float[OrderNumber_];

            int span = FindSpan(u);

            coef[0] = 1.0f;

            for (int j = 1; j < OrderNumber_; ++j)
            {
                deltaLeft[j] = u - Knots_[span + 1 - j];
                deltaRight[j] = Knots_[span + j] - u;

                float saved = 0.0f;

                for (int r = 0; r < j; ++r)
                {
                    float a = coef[r] / (deltaRight[r + 1] + deltaLeft[j - r]);
                    coef[r] = saved + deltaRight[r + 1] * a;
                    saved = deltaLeft[j - r] * a;
                }

                coef[j] = saved;
            }
        }

        private bool GenerateInterpolationCurve(Vector3[] DiscretePoints_)
        {
            if (DiscretePoints_ == null) return false;
            if (DiscretePoints_.Length <= 2) return false;

            int count = DiscretePoints_.Length;

            CtrlNumber_ = count + 2;

            var tKnots = ChordalParam(DiscretePoints_);

            Knots_ = CreateKnotsConsiderDrivatives(tKnots, OrderNumber_);

            var sta = EstimateParabolicTangent(DiscretePoints_[0], DiscretePoints_[1], DiscretePoints_[2]);
            // Tangents are scaled by 0.36 of the end chord. The end parabola's direction points
            // back into the curve, so its scale is negated.
            sta *= 0.36f * (DiscretePoints_[1] - DiscretePoints_[0]).magnitude;

            var end = EstimateParabolicTangent(DiscretePoints_[count - 1], DiscretePoints_[count - 2], DiscretePoints_[count - 3]);
            end *= -0.36f * (DiscretePoints_[count - 1] - DiscretePoints_[count - 2]).magnitude;

            // For a closed curve, both ends get one direction, from the second-last point toward
            // the second. This puts the control points on either side of the seam on one line
            // through it.
            if ((DiscretePoints_[0] - DiscretePoints_[count - 1]).magnitude < TOLER)
            {
                var dir = DiscretePoints_[1] - DiscretePoints_[count - 2];

                var length = dir.magnitude;
                if (length > TOLER)
                {
                    dir *= 1.0f / length;
                }
                sta = dir * ((DiscretePoints_[0] - DiscretePoints_[1]).magnitude +
                      (DiscretePoints_[1] - DiscretePoints_[2]).magnitude) * 0.18518518f;
                end = dir * ((DiscretePoints_[count - 1] - DiscretePoints_[count - 2]).magnitude +
                      (DiscretePoints_[count - 2] - DiscretePoints_[count - 3]).magnitude) * 0.18518518f;
            }

            var D = new Vector3[count - 1];
            var CtrlPoints = new Vector3[count + 2];
            var coef = new float[4];
            var diag = new float[count];

            // Four control points are known before the solve: the two end points, which the
            // clamped curve passes through, and one tangent point inside each end. D[i] holds the
            // point the curve must reach at Knots_[i+2].
            CtrlPoints[0] = DiscretePoints_[0];

            CtrlPoints[1] = CtrlPoints[0] + sta;
            CtrlPoints[count + 1] = DiscretePoints_[count - 1];
            CtrlPoints[count] = CtrlPoints[count + 1] - end;
            for (int i = OrderNumber_ - 1; i < count - 1; i++)
                D[i] = DiscretePoints_[i - 1];

            // This is the row for the second point, where coef[0..2] weight control points 1, 2
            // and 3. With three points, CtrlPoints[2] is the only unknown and is solved directly.
            BasisFuns(Knots_[OrderNumber_], coef);
            if (count == 3)
            {
                CtrlPoints[2] = (DiscretePoints_[1] - CtrlPoints[1] * coef[0] - CtrlPoints[3] * coef[2]) * (1.0f / coef[1]);
            }
            else
            {
                float fOrigDivisor = coef[1];
                CtrlPoints[2] = (DiscretePoints_[1] - CtrlPoints[1] * coef[0]) * (1.0f / fOrigDivisor);
                // Forward sweep of a tridiagonal solve: row i weights control points i-1, i and
                // i+1 with coef[0..2]. diag keeps each previous row's upper ratio, and
                // fOrigDivisor keeps the reduced pivot.
                for (int i = OrderNumber_ - 1; i < (count - 1); ++i)
                {
                    diag[i] = coef[2] / fOrigDivisor;
                    BasisFuns(Knots_[i + 2], coef);
                    fOrigDivisor = (coef[1] - coef[0] * diag[i]);
                    CtrlPoints[i] = (D[i] - CtrlPoints[i - 1] * coef[0]) * (1.0f / fOrigDivisor);
                }

                diag[count - 1] = coef[2] / fOrigDivisor;
                BasisFuns(Knots_[count + 1], coef);
                fOrigDivisor = (coef[1] - coef[0] * diag[count - 1]);
                // The last row also subtracts the known CtrlPoints[count]. The backward loop then
                // removes each row's upper term, down to CtrlPoints[2].
                CtrlPoints[count - 1] = (DiscretePoints_[count - 2] - CtrlPoints[count] * coef[2] -
                      CtrlPoints[count - 2] * coef[0]) * (1.0f / fOrigDivisor);
                //Again (inverse order) for pass!
                for (int i = count - 2; i >= 2; --i)
                    CtrlPoints[i] -= CtrlPoints[i + 1] * diag[i + 1];
            }

            // Put the result of computation into the control points
            ControlPoints_ = new Vector3[CtrlNumber_];
            for (int i = 0; i < CtrlNumber_; ++i)
                ControlPoints_[i] = CtrlPoints[i];

            return true;
        }

    }
}
