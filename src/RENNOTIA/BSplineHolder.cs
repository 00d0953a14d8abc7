/*
 * Turns the points stored on this component, in local space, into a smooth curve.
 * FlushToLineRenderer builds a BSpline through them and writes count evenly spaced samples into
 * the object's LineRenderer. It also stores count2 in the line colour and keeps two child quads
 * with SimpleBillboard at the curve's ends. OnDrawGizmos draws an icon per point and the curve in
 * yellow.
 */
using UnityEngine;

namespace RENNOTIA
{
    [AddComponentMenu("RENNOTIA/BSpline Holder")]
    [DisallowMultipleComponent]
    public class BSplineHolder : MonoBehaviour
    {
        public Vector3[] controlPoints;

        public void FlushToLineRenderer(int count,int count2)
        {
            if(controlPoints == null || controlPoints.Length <= 2)
            {
                Debug.LogError("[BSplineHolder] not enough control points");
                return;
            }

            BSpline spine = new BSpline(controlPoints);
            LineRenderer renderer = GetComponent<LineRenderer>();
            if(renderer == null)
                renderer = gameObject.AddComponent<LineRenderer>();
            
                renderer.SetVertexCount(count);
            for(int i = 0; i < count; i++)
            {
                // Samples are even in parameter, not in distance: count 5 gives t = 0, 0.25, 0.5,
                // 0.75 and 1.
                renderer.SetPosition( i, spine.ComputePosition(i/(count - 1.0f)) );
            }

            renderer.useLightProbes = false;
            // Local coordinates match the local-space points and the billboards' local positions,
            // so everything moves with the object.
            renderer.useWorldSpace = false;
            renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            renderer.receiveShadows = false;

            // count2 goes into the red channel as count2/255 with alpha 0, so 255 gives full red.
            Color c = new Color(count2/255f,0,0,0);
            renderer.SetColors(c,c);


            Transform b1 = null,b2 = null;
            // Existing billboards are found by name, so repeated calls move them instead of adding
            // more. With duplicate names the lowest child index wins, since the loop runs
            // backwards.
            for(int i = transform.childCount - 1 ; i>=0; i--)
            {
                Transform ch = transform.GetChild(i);
                if(ch.name.Equals("_startBillboard"))
                {
                    b1 = ch;
                }
                else if(ch.name.Equals("_endBillboard"))
                {
                    b2 = ch;
                }
            }

            if(b1 == null)
            {
                var note1 = GameObject.CreatePrimitive(PrimitiveType.Quad);
                DestroyImmediate(note1.GetComponent<MeshCollider>());
                note1.AddComponent<SimpleBillboard>();
                b1 = note1.transform;
                b1.name = "_startBillboard";
                b1.parent = transform;
            }
            b1.localPosition = spine.ComputePosition(0f);

            if(b2 == null)
            {
                var note2 = GameObject.CreatePrimitive(PrimitiveType.Quad);
                DestroyImmediate(note2.GetComponent<MeshCollider>());
                note2.AddComponent<SimpleBillboard>();
                b2 = note2.transform;
                b2.name = "_endBillboard";
                b2.parent = transform;
            }
            b2.localPosition = spine.ComputePosition(1f);
        }

        void OnDrawGizmos()
        {
            if(controlPoints == null)
                return;
            
            for(int i = 0; i < controlPoints.Length; i ++)
            {
                Gizmos.DrawIcon(transform.TransformPoint(controlPoints[i]), "path_red.png");
            }

            if(controlPoints.Length>2)
            {
                Gizmos.color = Color.yellow;
                BSpline spine = new BSpline(controlPoints);
                // Each pass draws from t to t+0.03, and the loop header then adds 0.01, so the
                // curve appears as 0.03-long dashes with 0.01 gaps. ComputePosition clamps the
                // final t that passes 1.
                for(float t = 0; t <= 1; t+=0.01f)
                {
                    Vector3 p1 = spine.ComputePosition(t);
                    t += 0.03f;
                    Vector3 p2 = spine.ComputePosition(t);
                    p1 = transform.TransformPoint(p1);
                    p2 = transform.TransformPoint(p2);

                    Gizmos.DrawLine(p1,p2);
                }
            }
        }
        
    }
}
