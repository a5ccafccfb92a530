/*
 * Connects a car's physics controller to a visual model that is attached later, and relays UI
 * commands to them. Awake publishes the instance as a static singleton, and Start fetches the
 * CarController, so setVisuals must run after Start or cc is null. setVisuals reparents the
 * renderer, gives its wheel meshes to the controller, adds config and damage components, and feeds
 * the damage component the non-wheel meshes. The remaining methods forward to cc or cr and return
 * defaults when these are null.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using System.Collections.Generic;

public class CarBridge : MonoBehaviour {

	public static CarBridge singleton;
	public CarRenderer cr;
	public CarController cc;
	private VehicleDamage dam;

	void Awake () {
		singleton = this;
	}

	void Start () {
        cc = GetComponent<CarController>();
	}

	internal void setVisuals (CarRenderer pcr) {
		cr = pcr;
		// Any child named SkyCar is destroyed before the new renderer is parented here.
		Transform sky = transform.FindChild("SkyCar");
		if (sky != null) Destroy(sky.gameObject);



		cr.cb = singleton;
		pcr.cc = cc;
		cr.transform.SetParent(transform);
		cr.transform.localPosition = Vector3.zero;
		cr.transform.localRotation = Quaternion.identity;
		cr.transform.localScale = Vector3.one * 1.3f;
		// The wheel order front-right, front-left, rear-right, rear-left fills m_WheelMeshes
		// indices 0 to 3.
		cc.wheel_front_right = cc.m_WheelMeshes[0] = cr.wheel_front_right;
        cc.wheel_front_left = cc.m_WheelMeshes[1] = cr.wheel_front_left;
        cc.wheel_rear_right = cc.m_WheelMeshes[2] = cr.wheel_rear_right;
        cc.wheel_rear_left = cc.m_WheelMeshes[3] = cr.wheel_rear_left;

		VehicleConfig config = gameObject.AddComponent<VehicleConfig>();
		dam = gameObject.AddComponent<VehicleDamage>();
		dam.carRenderer = cr;

		MeshRenderer carBodyRenderer = cr.GetComponent<MeshRenderer>();
		MeshFilter[] carFilters = cr.GetComponentsInChildren<MeshFilter>();
		List<MeshFilter> usedFilters = new List<MeshFilter>();

		// A mesh is skipped when it, its parent or its grandparent is a wheel mesh, so wheel parts
		// stay out of damage; a wheel child nested three levels deep would still be kept.
		for (int i = 0; i < carFilters.Length; i++) {
			MeshFilter f = carFilters[i];
			if (cc.isWheelMesh(f.gameObject)) continue;
			Transform t = f.gameObject.transform.parent;
			if (t != null) {
				if (cc.isWheelMesh(t.gameObject)) continue;
				t = t.parent;
				if (t != null && cc.isWheelMesh(t.gameObject)) continue;
			}
			usedFilters.Add(f);
		}

		dam.meshes = usedFilters.ToArray();
		dam.colliders = GetComponentsInChildren<MeshCollider>();
		WheelCollider[] wheels = cc.GetComponentsInChildren<WheelCollider>();

		// At least four WheelColliders are required, otherwise indexing throws
		// IndexOutOfRangeException.
		dam.nodes = new Transform[] {
			wheels[0].transform,
			wheels[1].transform,
			wheels[2].transform,
			wheels[3].transform
		};
		// Runs last, after meshes, colliders and nodes are assigned.
		dam.onMyEnable();
	}

	public void onClickedHydra_Front_Right () {
		if (cc != null) cc.onClickedHydra_Front_Right();
	}

	public void onClickedHydra_Front_Left () {
		if (cc != null) cc.onClickedHydra_Front_Left();
	}
	public void onClickedHydra_Back_Right () {
		if (cc != null) cc.onClickedHydra_Back_Right();
	}
	public void onClickedHydra_Back_Left () {
		if (cc != null) cc.onClickedHydra_Back_Left();
	}
	public void onClickedHydra_All () {
		if (cc != null) cc.onClickedHydra_All();
	}

	internal void toggleBackLights()
	{
		if (cr != null && cr.cll != null) cr.cll.toggleColor();
	}

	internal float getSpeedKMH()
	{
		if (cc == null) return 0;
		return (cc.CurrentSpeed);
	}

	void Update () {
	}

	internal bool isInWater() {
		if (cc == null) return false;
		if (cc.bInWater) return true;
		return false;
	}
}
