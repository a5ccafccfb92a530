/*
 * Keeps one water plane under the main camera. Start takes the plane's height from a placeholder
 * object, then applies the saved quality setting. Update moves the plane sideways to follow the
 * camera and keeps its height. It also switches the active quality child between its above-water
 * and below-water versions when the camera crosses the water line. Static helpers expose the level
 * and the quality and enabled switches to other code through the singleton.
 */
using UnityEngine;

public class WaterManager : MonoBehaviour {
	public static WaterManager singleton;
	public GameObject waterCollision;
	public GameObject activeWater;
	public GameObject caustics;
	public static bool bWaterDisabled;
	public static bool bUnderWater;
	float timeSinceLastMove;
	Vector3 cp;

	void Start()
	{
		// look for water y source, our transform will be moved by it
		WaterManagerYSource waterYSource = FindObjectOfType(typeof(WaterManagerYSource)) as WaterManagerYSource;
		// The placeholder only supplies a height; it is destroyed once read.
		if (waterYSource)
		{
			transform.position = new Vector3(0, waterYSource.transform.position.y, 0);
			Destroy(waterYSource.gameObject);
		}

		singleton = this;

		// Quality runs first because it sets activeWater, which the refresh reads.
		setWaterQuality(Settings.Get_WaterQuality());
		refreshUnderWaterSetting();
	}

	public void OnDestroy()
	{
		singleton = null;
	}

	static internal void setWaterEnabled(bool b)
	{
		if (singleton != null)
		{
			singleton.gameObject.active = b;
			if (singleton.caustics != null)
				singleton.caustics.active = b;
		}
		bWaterDisabled = !b;
	}

	public void forceWaterMove(Vector3 t)
	{
		t.y = transform.position.y;
		transform.position = t;
		refreshUnderWaterSetting();
	}

	void updateAutoMove()
	{
		timeSinceLastMove += Time.deltaTime;
		if (timeSinceLastMove < 3f) return;

		Camera cam = Camera.main;
		if (cam == null) return;

		Vector3 offset = cam.transform.position - transform.position;
		offset.y = 0;
		float distSq = offset.sqrMagnitude;
		float scale = transform.lossyScale.x;
		// Squared horizontal distance is compared against the scale. With a lossy scale of 4000
		// the limit is 100, so the plane moves only once the camera is more than 10 units away and
		// at least 3 seconds have passed.
		if (distSq < scale * 0.025f) return;

		timeSinceLastMove = 0;
		transform.position += offset;
	}

	internal void onCameraDrawDistChanged(float farClipPlane)
	{
		transform.localScale = Vector3.one * farClipPlane * 4f;
	}

	public static float getWaterLevel()
	{
		if (singleton == null) return 0;
		// A very low level makes every height read as above water while water is off.
		if (bWaterDisabled) return -999999f;
		return singleton.transform.position.y;
	}

	// Update is called once per frame
	void Update ()
	{
		Camera cam = Camera.main;
		if (cam == null) return;

		updateAutoMove();

		bool underWater = cam.transform.position.y < transform.position.y;
		if (underWater != bUnderWater)
		{
			bUnderWater = underWater;
			refreshUnderWaterSetting();
		}

		// Caustics snap to the camera once it is more than about 3.16 units away horizontally (a
		// squared distance above 10).
		Vector3 delta = cp - Camera.main.transform.position;
		delta.y = 0;
		if (delta.sqrMagnitude > 10f)
		{
			cp = Camera.main.transform.position;
			cp.y = transform.position.y;
			if (caustics != null)
				caustics.transform.position = cp;
		}
	}

	void refreshUnderWaterSetting()
	{
		if (caustics != null)
			caustics.active = true;
		// Child 0 is the surface seen from above and child 1 from below.
		if (activeWater.transform.childCount > 1)
		{
			activeWater.transform.GetChild(0).gameObject.active = !bUnderWater;
			activeWater.transform.GetChild(1).gameObject.active = bUnderWater;
		}
	}

	public static void Set_WaterQuality(WaterQuality q)
	{
		if (singleton == null) return;
		singleton.setWaterQuality(q);
	}
	void setWaterQuality(WaterQuality q)
	{
		int qi = (int)q;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform trans = transform.GetChild(i);
			if (trans.gameObject.name.CompareTo("WaterCollisionPlane") == 0)
				continue;
			// Child index must match the enum value; the collision plane is skipped by name and
			// never switched off.
			if (i == qi)
			{
				activeWater = trans.gameObject;
				trans.gameObject.SetActive(true);
			}
			else
				trans.gameObject.SetActive(false);
		}
		refreshUnderWaterSetting();
	}

	static internal void removeWater()
	{
		if (singleton != null)
			Destroy (singleton.gameObject);
	}
}
