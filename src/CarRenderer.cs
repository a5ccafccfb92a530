/*
 * Manages how one car looks. On Awake it replaces the shared body, window, plate and back-light
 * materials with per-car copies, finds or creates the four wheel anchors and writes the plate
 * text. Later calls swap the wheel models, the spoiler and the side vinyl decals, recolor the
 * copied materials, or switch them between the Standard shader and a legacy reflective shader. The
 * hydraulic click handlers pass through to CarController only when one is attached. Collision
 * damage reaches the game mode only for the player's car. Awake must run before setupWheel or
 * Start, because setVisualWheelsTurn reads the front wheel anchors that Awake assigns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System;
using System.Diagnostics;

using UnityStandardAssets.Vehicles.Car;

public class CarRenderer : MonoBehaviour {

    public string carName = "Super Car";

    public CarBridge cb;

    public GameObject wheel_front_right;
    public GameObject wheel_front_left;
    public GameObject wheel_rear_right;
    public GameObject wheel_rear_left;

    GameObject tag_spoiler;

    public Material bodyMat;
    public Material windowsMat;
    public Material platesMat;
    public Material spoilerMat;
    public Material vinylMat;
    public int spoilerMod = -1;
    public int vinylMod = -1;
    public int wheelsMod;
    public string platesText = "Pro101";

    /// <summary>
    /// Slot 0 holds the left decal object and slot 1 the right one, so the next setupVinyl call can
    /// destroy them.
    /// </summary>
    public GameObject[] sideVinyls;

    public int carPrice = 5000;

    public CarLightColorsController cll;
	public CarController cc;

    static float tmpTest = 0;

    public void onClickedHydra_Front_Right()
    {
		if(cc != null) cc.onClickedHydra_Front_Right();
    }

    public void onClickedHydra_Front_Left()
    {
		if (cc != null) cc.onClickedHydra_Front_Left();
    }

    public void onClickedHydra_Back_Right()
    {
		if (cc != null) cc.onClickedHydra_Back_Right();
    }
    public void onClickedHydra_Back_Left()
    {
		if (cc != null) cc.onClickedHydra_Back_Left();
    }

    public void onClickedHydra_All()
    {
		if (cc != null) cc.onClickedHydra_All();
	}

    /// <summary>
    /// Only the two right-side anchors return true. Any other object, left wheels included, gets
    /// the 180 degree turn in setupWheel.
    /// </summary>
    private bool isRightWheel(GameObject g)
    {
        if (g == wheel_front_right)
            return true;

        if (g == wheel_rear_right)
            return true;

        return false;
    }

    internal void setVinylColor(Color c)
    {
        if(vinylMat!=null)
            vinylMat.color = c;
    }



    internal void setupCarPlateColor(Color c)
    {
        if (platesMat != null)
            platesMat.color = c;
    }

    internal void setSpoilerColor(Color c)
    {
        if(spoilerMat!=null)
            spoilerMat.color = c;
    }

    /// <summary>
    /// Destroys the previous vinyl copy and keeps a fresh copy of pfbMat, or none when pfbMat is
    /// null, so the car owns at most one vinyl material at a time. Then it rebuilds both side
    /// decals.
    /// </summary>
    public void setupVinyl(Material pfbMat)
    {
        if(pfbMat!=null)
        {
            if(vinylMat!=null)
                UnityEngine.Object.Destroy(vinylMat);
            vinylMat = Instantiate(pfbMat);
        }else if(vinylMat!=null)
        {
             UnityEngine.Object.Destroy(vinylMat);
             vinylMat = null;
        }

        // The loop below writes slots 0 and 1.
        if (sideVinyls==null || sideVinyls.Length==0)
        {
            sideVinyls = new GameObject[2];
        }

        int i = 0;
        // side takes -1 and then 1 while i takes 0 and then 1, giving exactly two passes: left,
        // then right.
        for(int side=-1;side<2; side+=2,i++)
        {
            // Old decals are removed even when no new material follows, so a null pfbMat clears
            // both sides.
            if (sideVinyls[i] != null)
                UnityEngine.Object.Destroy(sideVinyls[i]);

            if (vinylMat == null)
                continue;

            GameObject db = new GameObject();
            sideVinyls[i] = db;
            
            // The projector sits 1 unit to the side along the car's right axis and 0.25 up. For
            // example, side -1 places it 1 unit to the left. LookAt then aims it back at the car's
            // pivot.
            db.transform.position = transform.position + side * transform.right * 1f + Vector3.up * 0.25f;

            db.transform.LookAt(transform);

            
            Decal d = db.AddComponent<Decal>();
            d.decalMaterial = vinylMat;

            // Every mesh under the car becomes a decal target, including wheels and a spoiler if
            // they are attached at this moment. IndexOf keeps each GameObject in the list only
            // once.
            MeshRenderer[] rends = GetComponentsInChildren<MeshRenderer>();


            List<GameObject> gds = new List<GameObject>();
            foreach (var r in rends)
            {
                if (gds.IndexOf(r.gameObject) == -1)
                    gds.Add(r.gameObject);
            }

            d.affectedObjects = gds.ToArray();

            d.CalculateDecal();

            // Parenting happens after the decal is calculated, so the projector then moves with
            // the car.
            db.transform.SetParent(transform);


        }
    }

    /// <summary>
    /// Returns null when there is no spoiler anchor or no spoiler fitted. Otherwise it returns the
    /// MeshFilter of the anchor's first child, which can still be null.
    /// </summary>
    internal MeshFilter getSpoilerMeshFilter()
    {
        if (tag_spoiler == null)
            return null;

        if (tag_spoiler.transform.childCount == 0)
            return null;

        var g = tag_spoiler.transform.GetChild(0);
        return g.GetComponent<MeshFilter>();
    }
    internal void onVehicleDamageCollision(Vector3 impactVelocityRelative)
    {
        if(isPlayerCar())
        {
            GameModeBase.Singleton.onPlayerVehicleDamageCollision(impactVelocityRelative);
        }
    }

    /// <summary>
    /// A null PlayerCarRef.cb gives false even if cb is also null.
    /// </summary>
    private bool isPlayerCar()
    {
        if(PlayerCarRef.cb!=null && PlayerCarRef.cb==cb)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Per-car copy made in Awake. It stays null when no material name contains "BackLights", and
    /// then setBackLightsColor does nothing.
    /// </summary>
    Material backLightsMaterial;
    
    public void setBackLightsColor(Color c)
    {
        if(backLightsMaterial!=null)
        {
            backLightsMaterial.color = c;
        }
    }

    /// <summary>
    /// The first spoiler's shared material is copied into spoilerMat, and later spoilers reuse that
    /// copy, so a chosen color survives a spoiler swap. The prefab root must carry a MeshRenderer.
    /// </summary>
    public void setupSpoiler(GameObject pfb)
    {
        ensureThatTagSpoilerExists();

        DeleteAllChildren(tag_spoiler);

        if (pfb != null)
        {
            var g = Instantiate(pfb);
            g.transform.SetParent(tag_spoiler.transform, false);

            MeshRenderer mr = g.GetComponent<MeshRenderer>();

            if (spoilerMat != null)
            {
                mr.material = spoilerMat;
            }
            else
            {
                var mat = mr.sharedMaterial;
                spoilerMat = allocMaterial(mat);
                
                mr.material = spoilerMat;
            }
        }
    }
    /// <summary>
    /// Each child is detached before Destroy because Destroy only takes effect at the end of the
    /// frame. Without SetParent(null) the child count would never drop and the loop would not end.
    /// </summary>
    public static void DeleteAllChildren(GameObject o)
    {
        if (o == null)
            return;

        while(o.transform.GetChildCount() != 0)
        {
            Transform t= o.transform.GetChild(0);
            t.SetParent(null);
            UnityEngine.Object.Destroy(t.gameObject);
        }
    }

    /// <summary>
    /// Removes the renderers on the anchor itself and everything under it, then places a new prefab
    /// instance at the anchor's origin. A null prefab leaves the anchor empty after the log.
    /// </summary>
    public void setupWheel(GameObject w, GameObject pfb)
    {
        if (w == null)
            return;

        var rnds = w.GetComponents<MeshRenderer>();

        foreach(var rd in rnds)
        {
            UnityEngine.Object.Destroy(rd);
        }

        DeleteAllChildren(w);

        if(pfb == null)
        {
            UnityEngine.Debug.Log("setsupWheel: given prefab is null!");
            return;
        }

        var g = Instantiate(pfb);
        g.transform.SetParent(w.transform);
        g.transform.localPosition = Vector3.zero;

        
        // Left wheels are turned 180 degrees about the vertical axis so the same prefab faces the
        // other way on that side.
        if (!isRightWheel(w))
        {
            g.transform.localRotation = Quaternion.Euler(0, 180, 0);
        }else
        {
            g.transform.localRotation = Quaternion.identity;
        }


        // reset the turn of the visual wheels
        setVisualWheelsTurn(30);
    }

    /// <summary>
    /// All four anchors get the same prefab. A null prefab empties all four and logs four times.
    /// </summary>
    public void setWheelsModel(GameObject o)
    {
        setupWheel(wheel_front_left, o);
        setupWheel(wheel_front_right, o);
        setupWheel(wheel_rear_right, o);
        setupWheel(wheel_rear_left, o);
    }

    /// <summary>
    /// The car owns this copy, so tinting it or changing its shader leaves the shared asset and
    /// other cars untouched.
    /// </summary>
    private Material allocMaterial(Material pfb)
    {
        return Instantiate(pfb);
    }

    private void Awake()
    {
        cll = gameObject.AddComponent<CarLightColorsController>();
        cll.carRenderer = this;

        // Starts a new two-slot array, dropping any inspector-set references.
        sideVinyls = new GameObject[2];

        // Material names are matched by substring, and the four checks are independent, so when a
        // name matches several keys the later match wins. The first match of each kind is copied
        // once, and every later slot of that kind gets the same copy, even when its source
        // material differs.
        foreach(var v in GetComponentsInChildren<MeshRenderer>())
        {

            Material[] mts = v.sharedMaterials;

            for (int i=0;i<mts.Length;i++)
            {
                var m = mts[i];
                if (m == null)
                    continue;

                if(m.name.IndexOf("CarBody")!=-1)
                {
                    if (bodyMat == null)
                    {
                        bodyMat = allocMaterial(m);
                    }
                    mts[i] = bodyMat;
                }

                if (m.name.IndexOf("CarWindow") != -1)
                {
                    if (windowsMat == null)
                    {
                        windowsMat = allocMaterial(m);
                    }
                    mts[i] = windowsMat;
                }

                if (m.name.IndexOf("CarPlate") != -1)
                {
                    if (platesMat == null)
                    {
                        platesMat = allocMaterial(m);
                    }
                    mts[i] = platesMat;
                }

                if (m.name.IndexOf("BackLights") != -1)
                {
                    if (backLightsMaterial == null)
                    {
                        backLightsMaterial = allocMaterial(m);
                    }
                    mts[i] = backLightsMaterial;
                }
            }

            // The sharedMaterials getter returns a copy of the array, so the edits only reach the
            // renderer through this assignment.
            v.sharedMaterials = mts;
        }

        // For example, the front right wheel sits at (0.6, 0.2, 1.05).
        float rearZ = -1.25f;
        float frontZ = 1.05f;
        float halfTrack = 0.6f;
        float height = 0.2f;

        

        // Existing children with these names are reused unchanged, and only missing anchors are
        // created. The arguments are passed forward offset first, then side offset, then height.
        wheel_front_right = getOrSpawnWheel("wheel_front_right", frontZ, halfTrack, height);
        wheel_front_left = getOrSpawnWheel("wheel_front_left", frontZ, -halfTrack, height);
        wheel_rear_right = getOrSpawnWheel("wheel_rear_right", rearZ, halfTrack, height);
        wheel_rear_left = getOrSpawnWheel("wheel_rear_left", rearZ, -halfTrack, height);


        setPlatesText(platesText);
    }

    /// <summary>
    /// Stores the text and has the AddTextToTexture singleton draw it onto the plate material.
    /// </summary>
    public void setPlatesText(string s)
    {
        platesText = s;
        AddTextToTexture.Singleton.CreateAndAddTextToTexture(platesMat, s);
    }

    /// <summary>
    /// Returns an existing direct child of that name as-is. Otherwise it creates an empty anchor at
    /// local (so, ho, fo) scaled by 1.25. For example, wheel_rear_left gets (-0.6, 0.2, -1.25).
    /// </summary>
    private GameObject getOrSpawnWheel(string name, float fo, float so, float ho)
    {

        // forward offset
        // straight offset
        // height offset
        GameObject w = myFindChild(name);

        if(w!=null)
            return w;

        w = new GameObject(name);

        w.transform.SetParent(transform);

        w.transform.localPosition = 
            new Vector3(so, ho, fo);

        w.transform.localScale = Vector3.one * 1.25f;

        return w;
    }

    private GameObject myFindChild(string name)
    {
        // A plain name makes transform.Find search direct children only.
        var r = transform.Find(name);
        if(r==null)
        {
            return null;
        }

        return r.gameObject;
    }
    /// <summary>
    /// Caches the anchor after the first call. It reuses a child named "tag_spoiler" if there is
    /// one. Otherwise it creates an unnamed object at local (0, 0.7, -1.9) with no rotation.
    /// </summary>
    private void ensureThatTagSpoilerExists()
    {
        if(tag_spoiler==null)
        {
            Transform t
                = transform.FindChild("tag_spoiler");

            if(t!=null)
            {
                tag_spoiler = t.gameObject;
                return;
            }

            tag_spoiler = new GameObject();

            tag_spoiler.transform.SetParent(transform);

            tag_spoiler
                .transform.localPosition = new Vector3(0,0.7f,-1.9f);

            tag_spoiler
                .transform.localRotation = Quaternion.identity;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Gives the front wheels their starting 30 degree yaw.
        setVisualWheelsTurn(30);
    }
    void Update()
    {

    }

    /// <summary>
    /// Sets the absolute local yaw of the two front anchors only, replacing any earlier turn
    /// instead of adding to it.
    /// </summary>
    private void setVisualWheelsTurn(float f)
    {
        wheel_front_right.transform.localRotation = UnityEngine.Quaternion.Euler(0, f, 0);
        wheel_front_left.transform.localRotation = UnityEngine.Quaternion.Euler(0, f, 0);
    }

    /// <summary>
    /// Only the shader is replaced. A null material is ignored.
    /// </summary>
    public static void makeMaterialStandard(Material m)
    {
        if (m == null)
            return;

        m.shader
            = Shader.Find("Standard");
    }

    /// <summary>
    /// After the shader swap, it binds the cubemap and a gray reflection tint.
    /// </summary>
    public static void makeMaterialReflective(Material m, Cubemap cubemap)
    {
        if (m == null)
            return;

        m.shader
            = Shader.Find("Legacy Shaders/Reflective/Diffuse");
        
        m.SetTexture("_Cube", cubemap);
        m.SetColor("_ReflectColor", Color.gray);
    }

    /// <summary>
    /// Each of these setters does nothing while its material does not exist yet, for example
    /// spoilerMat before any spoiler is fitted.
    /// </summary>
    internal void setupCarReflectiveBody(Cubemap cubemap)
    {
        if(bodyMat!=null)
        makeMaterialReflective(bodyMat, cubemap);
    }
    internal void setupCarReflectiveWindows(Cubemap cubemap)
    {
        if (windowsMat != null)
            makeMaterialReflective(windowsMat, cubemap);
    }

    internal void setupCarReflectiveSpoiler(Cubemap cubemap)
    {
        if (spoilerMat != null)
            makeMaterialReflective(spoilerMat, cubemap);
    }

    internal void setupCarStandardBody()
    {
        if (bodyMat != null)
            makeMaterialStandard(bodyMat);
    }
    internal void setupCarStandardWindows()
    {
        if (windowsMat != null)
            makeMaterialStandard(windowsMat);
    }
    internal void setupCarStandardSpoiler()
    {
        if (spoilerMat != null)
            makeMaterialStandard(spoilerMat);
    }
}
