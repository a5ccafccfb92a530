/*
 * A junction in a road graph: it keeps the roads that touch it, places itself at the centre of
 * their ends, and picks a next road for a given road by comparing end positions and direction dot
 * products. Each road has two ends, a and b, with directions aDir and bDir; this node's end is
 * chosen by testing nodeA against this, and every lookup below uses that test. calcCenter sets
 * pos, which sortRoads and findOtherRoadInFrontOf's caller-supplied positions are measured
 * against, and snapEndpoints and setRoadEntrance write back into the shared road objects.
 * setupNodeTriggers builds child arrow and trigger objects for the roads arriving at this node.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrafficNode : MonoBehaviour {

    /// <summary>
    /// Mean of the road ends at this node, written by calcCenter and mirrored into
    /// transform.position.
    /// </summary>
    public Vector3 pos;

    public List<TrafficRoad> roads = new List<TrafficRoad>();

    /// <summary>
    /// Cars admitted by onCarEntered; after the first car, only cars on the same curRoad as
    /// currentCars[0] are added.
    /// </summary>
    public List<TestCarExt> currentCars = new List<TestCarExt>();

    public float f;
    public float g;
    public float h;
    public TrafficNode cameFrom;
    /// <summary>
    /// Largest horizontal distance from pos to a road end at this node, written by calcCenter.
    /// </summary>
    public float radius;






    /// <summary>
    /// Arrow objects made by setupNodeTriggers; destroyDebugObjects removes exactly these, while
    /// the trigger cubes are only parented to this node.
    /// </summary>
    private List<GameObject> debugObjects = new List<GameObject>();

    /// <summary>
    /// Returns end a when nodeA is this node and end b otherwise, so a road whose nodeA is some
    /// other node always yields b.
    /// </summary>
    private Vector3 getRoadEntrance(TrafficRoad r) {
        if (r.nodeA == this) {
            return r.a;
        }
        return r.b;
    }
    private void setRoadEntrance(TrafficRoad r, Vector3 v) {
        if(r.nodeA == this) {
            r.a = v;
        } else {
            r.b = v;
        }
    }
    private Vector3 getRoadEntranceDir(TrafficRoad r) {
        if (r.nodeA == this) {
            return r.aDir;
        }
        return r.bDir;
    }

    /// <summary>
    /// Averages the road ends, then takes the farthest of them in the ground plane as radius.
    /// Example: ends (0,0,0), (4,0,0), (2,0,6) give pos (2,0,2), horizontal distances 2.83, 2.83
    /// and 4, so radius 4. With no roads the division is 0/0 and pos becomes NaN.
    /// </summary>
    public void calcCenter() {
        Vector3 centerPos = Vector3.zero;
        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad r = roads[i];
            Vector3 a = getRoadEntrance( r );
            centerPos += a;
        }
        centerPos /= roads.Count;
        pos = centerPos;
        transform.position = pos;

        radius = 0;
        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad r = roads[i];
            Vector3 a = getRoadEntrance(r);
            Vector3 dir = a - pos;
            // y is dropped so height differences between road ends do not widen the radius.
            dir.y = 0;
            float dist = dir.magnitude;
            if (dist>radius) {
                radius = dist;
            }
        }
    }

    /// <summary>
    /// Returns the first road to tg on which this node is nodeA, so a road joining the two nodes
    /// only as nodeB here is not returned; null if none.
    /// </summary>
    internal TrafficRoad findRoadTo_RespectDirections(TrafficNode tg) {
        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad r = roads[i];
            TrafficNode other = r.getOtherNode(this);
            if (other != tg) {
                continue;
            }
            if(r.nodeA != this) {
                continue;
            }

            return r;
        }
        return null;
    }

    /// <summary>
    /// First road to tg other than skip, regardless of which end is which; with two parallel roads
    /// this finds the other one.
    /// </summary>
    internal TrafficRoad findRoadTo(TrafficNode tg, TrafficRoad skip) {
        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad r = roads[i];
            TrafficNode other = r.getOtherNode(this);
            if (other != tg) {
                continue;
            }

            if (r == skip) {
                continue;
            }
            return r;
        }
        return null;
    }

    /// <summary>
    /// With skip null, the first road to tg is returned at once. Otherwise each candidate must run
    /// roughly the same way as skip at both ends, must not lie on top of skip, and the one with the
    /// highest summed dot product wins; -100 lets any surviving candidate win. Example: dots 0.9
    /// and 0.8 score 1.7 and beat a candidate at 0.6 and 0.7.
    /// </summary>
    internal TrafficRoad findRoadToAlong(TrafficNode tg, TrafficRoad skip) {
        float bestScore = -100;
        TrafficRoad best = null;
        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad r = roads[i];
            TrafficNode other = r.getOtherNode(this);
            if (other != tg) {
                continue;
            }

            if (r == skip) {
                continue;
            }

            if (skip == null) {
                return r;
            }

            Vector3 skipDir = skip.aDir;
            Vector3 skipDir2 = skip.bDir;
            Vector3 tmpDir;
            Vector3 tmpDir2;
            // If the two roads share nodeA their ends pair a-with-a; otherwise the candidate's
            // ends are swapped so each is compared with skip's matching end.
            if (skip.nodeA == r.nodeA) {
                tmpDir = r.aDir;
                tmpDir2 = r.bDir;
            } else {
                tmpDir = r.bDir;
                tmpDir2 = r.aDir;
            }

            float score = Vector3.Dot(tmpDir, skipDir);
            float score2 = Vector3.Dot(tmpDir2, skipDir2);

            // Both ends must agree with skip's directions by at least 0.5, about 60 degrees for
            // unit vectors.
            if (score < 0.5f) {
                continue;
            }
            if(score2 < 0.5f ) {
                continue;
            }

            if ( skip != null) {
                float distAA = Vector3.Distance(r.a, skip.a);
                float distBB = Vector3.Distance(r.b, skip.b);
                float distBA = Vector3.Distance(r.b, skip.a);
                float distAB = Vector3.Distance(r.a, skip.b);

                // Endpoints within one unit of skip's in either orientation mean the candidate
                // overlaps skip, so it is rejected.
                float limit = 1;
                if (distAA < limit && distBB < limit) {
                    continue;
                }
                if (distAB < limit && distBA < limit) {
                    continue;
                }
            }

            float score3 = score + score2;
            if (score3 > bestScore) {
                best = r;
                bestScore = score3;
            }
        }
        return best;
    }

    internal void onCarLeft(TestCarExt c) {
        int id = currentCars.IndexOf(c);
        if (id != -1) {
            currentCars.Remove(c);
        }
    }

    /// <summary>
    /// Duplicates are ignored; a car on a different road from the first admitted car is not
    /// recorded at all.
    /// </summary>
    internal void onCarEntered(TestCarExt c) {
        int id = currentCars.IndexOf(c);
        if (id != -1) {
            return;
        }

        if (currentCars.Count == 0) {
            currentCars.Add(c);
        } else {
            if(currentCars[0].curRoad == c.curRoad) {
                currentCars.Add(c);
            }
        }
    }

    /// <summary>
    /// Orders roads by the ground-plane angle of the vector from each road end to pos, from -π to
    /// π. Example: an end at pos + (1,0,0) gives Atan2(0,-1) = π and sorts last. It reads pos, so
    /// results follow the latest calcCenter.
    /// </summary>
    internal void sortRoads() {
        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad r = roads[i];
            Vector3 otherPos = getRoadEntrance(r);
            Vector3 dirToOther = pos - otherPos;
            dirToOther.y = 0;
            float ang = Mathf.Atan2(dirToOther.z, dirToOther.x);
            // The angle is stored on the road itself, so sorting at another node that shares this
            // road overwrites it.
            r.tmpSortVal = ang;
        }

        roads.Sort(delegate (TrafficRoad x, TrafficRoad y) {
            return x.tmpSortVal.CompareTo(y.tmpSortVal);
        });
    }

    private float calcArriveAngle(TrafficRoad r) {
        return 0;
    }

    /// <summary>
    /// Finds the other road whose direction at this node best matches r's, accepting it only if the
    /// dot product exceeds 0.5; roads whose a end lies within one unit of r.a are skipped. Null
    /// when r is null or nothing qualifies.
    /// </summary>
    internal TrafficRoad findOtherRoadWithSimiliarDir(TrafficRoad r) {
        if (r == null) return null;
        float best = -99999;
        Vector3 myDir;
        if (r.nodeA == this) {
            myDir = r.aDir;
        } else {
            myDir = r.bDir;
        }
        TrafficRoad other = null;
        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad r2 = roads[i];
            if(r2 == r) {
                continue;
            }
            float dist = Vector3.Distance(r.a, r2.a);
            if(dist<1) {
                continue;
            }
            Vector3 otherDir;
            if(r2.nodeA == this) {
                otherDir = r2.aDir;
            } else {
                otherDir = r2.bDir;
            }
            float score = Vector3.Dot(otherDir, myDir);
            if(score > best) {
                best = score;
                other = r2;
            }
        }
        if(best > 0.5f) {
            return other;
        }
        return null;
    }





    private void OnDestroy() {
        destroyDebugObjects();
    }

    /// <summary>
    /// Iterates from the end and clears afterwards so the list is emptied after every object is
    /// destroyed.
    /// </summary>
    private void destroyDebugObjects() {
        for (int i = debugObjects.Count-1; i >= 0; i--) {
            DestroyImmediate(debugObjects[i]);
        }
        debugObjects.Clear();
    }

    /// <summary>
    /// Only roads arriving at this node (nodeA is another node) get an arrow 3 units and a trigger
    /// cube 4 units before their end. Example: lenSum 10 puts the arrow at distance 7 and the
    /// trigger at 6; lenSum 2 clamps both to 0, the road start.
    /// </summary>
    internal void setupNodeTriggers() {
        float arrowDistFromEnd = 3;
        float triggerDistFromEnd = 4;
        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad r = roads[i];
            if(r.nodeA == this) {
                continue;
            }

            int id = 0;
            float segT = 0;
            float distFromEnd = r.lenSum - arrowDistFromEnd;
            if(distFromEnd < 0) {
                distFromEnd = 0;
            }
            // id and segT come back from the lookup; id selects the road edge whose direction
            // orients the arrow.
            Vector3 midPoint = r.getPointForDistExt(distFromEnd, ref id, ref segT);
            GameObject ob = Instantiate(TrafficManager.Singleton.pfb_arrow);
            ob.AddComponent<RemoveInGame>();
            ob.name = "DebugNodeCube";
            Vector3 fDir = r.getEdgeDirectionWorld(id);
            ob.transform.position = midPoint;
            ob.transform.up = Vector3.up;
            ob.transform.forward = fDir;
            ob.AddComponent<TrafficDebugEntity>();
            debugObjects.Add(ob);
            ob.transform.SetParent(transform);


            float distFromEnd2 = r.lenSum - triggerDistFromEnd;
            if (distFromEnd2 < 0) {
                distFromEnd2 = 0;
            }
            // The same id and segT variables are passed again, so the second lookup receives the
            // values left by the first.
            Vector3 midPoint2 = r.getPointForDistExt(distFromEnd2, ref id, ref segT);

            Vector3 fDir2 = r.getEdgeDirectionWorld(id);
            // A 2×3×2 cube with a transparent material; TrafficTrigger gets this node as owner so
            // it can report to it.
            ob = GameObject.CreatePrimitive(PrimitiveType.Cube);
            ob.transform.localScale = new Vector3(2, 3, 2);
            TrafficTrigger trig = ob.AddComponent<TrafficTrigger>();
            ob.transform.position = midPoint2;
            ob.transform.up = Vector3.up;
            ob.transform.forward = fDir2;
            MeshRenderer rend =ob.GetComponent<MeshRenderer>();
            if(rend != null) {
                rend.sharedMaterial = TrafficManager.Singleton.matTranspBlue;
            }
            trig.setupTrigger();
            trig.owner = this;
            ob.transform.SetParent(transform);
        }
    }



    /// <summary>
    /// Picks the outgoing road most perpendicular to r at this node: the smallest absolute dot
    /// product below 0.5. Roads equal to, or with an a end within one unit of, r, its
    /// similar-direction road, or the roads meeting those at the same point are excluded first.
    /// Example: dots 0.3 and -0.1 give absolute 0.3 and 0.1, so the second road is chosen.
    /// </summary>
    internal TrafficRoad findOtherTurn(TrafficRoad r, Vector3 pos) {
        TrafficRoad sim = findOtherRoadWithSimiliarDir(r);
        TrafficRoad likeMyPos = findOtherRoadAtPoint2(sim);
        TrafficRoad likeMyPos2 = findOtherRoadAtPoint2(r);
        TrafficRoad likeMyPos3 = findOtherRoadWithSimiliarDir(likeMyPos2);
        Vector3 inDir;
        if (r.nodeA == this) {
            inDir = r.aDir;
        } else {
            inDir = r.bDir;
        }
        float bestScore = 0.5f;
        TrafficRoad best = null;
        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad r2 = roads[i];
            if (r2 == r) {
                continue;
            }
            if (r2 == sim) {
                continue;
            }
            if (r2 == likeMyPos) {
                continue;
            }
            if (r2 == likeMyPos2) {
                continue;
            }
            if (r2 == likeMyPos3) {
                continue;
            }
            if (r2.nodeA != this) {
                continue;
            }
            float limit = 1;
            // Each helper can return null, so each distance test is guarded.
            if( sim != null && Vector3.Distance( r2.a,sim.a) < limit) {
                continue;
            }
            if (likeMyPos != null && Vector3.Distance(r2.a, likeMyPos.a) < limit) {
                continue;
            }
            if (likeMyPos2 != null && Vector3.Distance(r2.a, likeMyPos2.a) < limit) {
                continue;
            }
            if (likeMyPos3 != null && Vector3.Distance(r2.a, likeMyPos3.a) < limit) {
                continue;
            }
            float distA = Vector3.Distance(r.a, r2.a);
            if(distA < limit) {
                continue;
            }

            Vector3 myDir;
            if (r2.nodeA == this) {
                myDir = r2.aDir;
            } else {
                myDir = r2.bDir;
            }
            float score = Vector3.Dot(myDir, inDir);
            float absScore = Mathf.Abs(score);
            if (absScore < bestScore) {
                best = r2;
                bestScore = absScore;
            }
        }

        return best;
    }

    /// <summary>
    /// Among outgoing roads whose direction is nearly opposite r's (dot at most -0.8), picks the
    /// one whose end lies most opposite inDir as seen from pos. Example: inDir (1,0,0) and an end
    /// at pos + (-5,0,0) score -1 and win. Null unless the best score is at most -0.8.
    /// </summary>
    internal TrafficRoad findOtherRoadInFrontOf(TrafficRoad r, Vector3 pos) {
        Vector3 inDir;
        if (r.nodeA == this) {
            inDir = r.aDir;
        } else {
            inDir = r.bDir;
        }
        float bestScore = 99999;
        TrafficRoad best = null;
        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad r2 = roads[i];
            if (r2 == r) {
                continue;
            }
            if (r2.nodeA != this) {
                continue;
            }

            Vector3 nextPos;
            if (r2.nodeA == this) {
                nextPos = r2.a;
            } else {
                nextPos = r2.b;
            }

                Vector3 myDir;
            if (r2.nodeA == this) {
                myDir = r2.aDir;
            } else {
                myDir = r2.bDir;
            }

            Vector3 posDir = nextPos - pos;
            Vector3 posDirN = posDir.normalized;

            float score = Vector3.Dot(posDirN, inDir);
            float score2 = Vector3.Dot(myDir, inDir);




            if (score2 > -0.8f) {
                continue;
            }
            if (score < bestScore) {
                bestScore = score;
                best = r2;
            }
        }
        if(bestScore > -0.8f) {
            return null;
        }
        return best;
    }
    /// <summary>
    /// Returns the first other road whose end at this node lies within 0.1 units of r's end and
    /// whose direction there differs from r's, dot product below 0.7; null if r is null or none
    /// match.
    /// </summary>
    internal TrafficRoad findOtherRoadAtPoint2(TrafficRoad r) {
        if(r == null) {
            return null;
        }
        Vector3 pos;

        if (r.nodeA == this) {
            pos = r.a;
        } else {
            pos = r.b;
        }

        Vector3 carDir;

        if (r.nodeA == this) {
            carDir = r.aDir;
        } else {
            carDir = r.bDir;
        }

        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad r2 = roads[i];
            if(r == r2) {
                continue;
            }
            Vector3 itemPos;

            if (r2.nodeA == this) {
                itemPos = r2.a;
            } else {
                itemPos = r2.b;
            }
            Vector3 itemDir;

            if (r2.nodeA == this) {
                itemDir = r2.aDir;
            } else {
                itemDir = r2.bDir;
            }

            Vector3 dirFrm = itemPos - pos;
            float frmDist = dirFrm.magnitude;
            if (frmDist < 0.1f) {

                float scoreDir = Vector3.Dot(itemDir, carDir);
                if (scoreDir < 0.7f) {
                    return r2;
                }
            }
        }
        return null;
    }
    internal TrafficRoad findOtherRoadsAtPoint_RANDOM(TrafficRoad r, Vector3 pos)
    {
        List<TrafficRoad> l = findOtherRoadsAtPoint(r, pos);
        if(l == null) { return null; }
        if(l.Count == 0) { return null; }
        // Random.Range with integers excludes the upper bound, so id lies in 0..Count-1.
        int id = UnityEngine.Random.Range(0,l.Count);
        return l[id];
    }
    /// <summary>
    /// Collects every other road whose end at this node is within 0.1 of pos and whose direction is
    /// not close to r's, dot product at most 0.75; an empty list when none match.
    /// </summary>
    internal List<TrafficRoad> findOtherRoadsAtPoint(TrafficRoad r, Vector3 pos) {
        Vector3 myDir;

        if (r.nodeA == this) {
            myDir = r.aDir;
        } else {
            myDir = r.bDir;
        }

        List<TrafficRoad> output = new List<TrafficRoad>();
        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad r2 = roads[i];
            if (r == r2) {
                continue;
            }
            Vector3 itemPos;

            if (r2.nodeA == this) {
                itemPos = r2.a;
            } else {
                itemPos = r2.b;
            }
            Vector3 itemDir;

            if (r2.nodeA == this) {
                itemDir = r2.aDir;
            } else {
                itemDir = r2.bDir;
            }

            float score = Vector3.Dot(itemDir, myDir);
            if(score > 0.75f) {
                continue;
            }
            Vector3 dirFrm = itemPos - pos;
            float frmDist = dirFrm.magnitude;
            if (frmDist < 0.1f) {
                output.Add( r2);
            }
        }
        return output;
    }
    /// <summary>
    /// Same test as findOtherRoadsAtPoint but returns the first match in roads order, or null.
    /// </summary>
    internal TrafficRoad findOtherRoadAtPoint(TrafficRoad r, Vector3 pos) {
        Vector3 myDir;
        
        if (r.nodeA == this) {
            myDir = r.aDir;
        } else {
            myDir = r.bDir;
        }

        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad r2 = roads[i];
            if (r == r2) {
                continue;
            }
            Vector3 itemPos;

            if (r2.nodeA == this) {
                itemPos = r2.a;
            } else {
                itemPos = r2.b;
            }
            Vector3 itemDir;

            if (r2.nodeA == this) {
                itemDir = r2.aDir;
            } else {
                itemDir = r2.bDir;
            }



            float score = Vector3.Dot(itemDir, myDir);
            if (score > 0.75f) {
                continue;
            }
            Vector3 dirFrm = itemPos - pos;
            float frmDist = dirFrm.magnitude;
            if (frmDist < 0.1f) {
                   return r2;
            }
        }
        return null;
    }

    public void debugDrawOptions(TrafficRoad from) {

        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad r = roads[i];
            Vector3 otherPos = getRoadEntrance(r);
        }


    }
    /// <summary>
    /// Joins each road end to the next in list order, wrapping to the first, then draws spokes to
    /// pos; after sortRoads this outlines the junction. A single road draws a zero-length line to
    /// itself.
    /// </summary>
    public void OnDrawGizmos() {
        Gizmos.color = Color.red;
        int step = 1;
        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad w1 = roads[i];
            TrafficRoad w2 = roads[(i + step) % roads.Count];

            Vector3 pointW1 = getRoadEntrance(w1);
            Vector3 pointW2 = getRoadEntrance(w2);
            Gizmos.DrawLine(pointW1, pointW2);
        }

        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad w1 = roads[i];
            Vector3 pointW1 = getRoadEntrance(w1);
            Gizmos.DrawLine(pointW1, pos);
        }
    }

    /// <summary>
    /// Every ordered pair of road ends at this node that are nearly perpendicular and no more than
    /// 2 units apart horizontally is merged to their midpoint. Example: ends (0,0,0) and (1,0,1)
    /// are 1.41 apart and both move to (0.5,0,0.5). Each pair is visited twice; the second visit
    /// finds them equal, but ends moved by earlier pairs can be moved again, so results depend on
    /// list order.
    /// </summary>
    internal void snapEndpoints() {
        for (int i = 0; i < roads.Count; i++) {
            TrafficRoad r1 = roads[i];

            for (int j = 0; j < roads.Count; j++) {
                TrafficRoad r2 = roads[j];
                if (r1 == r2) {
                    continue;
                }
                Vector3 dir1 = getRoadEntranceDir(r1);
                Vector3 dir2 = getRoadEntranceDir(r2);

                float dotParallel = Vector3.Dot(dir1, dir2);
                //Two lines are parallel when
                //their dot product of their direction vector is -1 or 1.
                if (Mathf.Abs(dotParallel) > 0.2f) {
                    // Only pairs with |dot| of 0.2 or less, close to perpendicular, are merged.
                    continue;
                }

                Vector3 posA = getRoadEntrance(r1);
                Vector3 posB = getRoadEntrance(r2);
                Vector3 posAB = posA - posB;
                posAB.y = 0;
                float dist = posAB.magnitude;
                if(dist > 2) {
                    continue;
                }
                // Distance ignores height, but the midpoint averages y as well.
                Vector3 point = (posA + posB) * 0.5f;
                setRoadEntrance(r1, point);
                setRoadEntrance(r2, point);
            }
        }
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
