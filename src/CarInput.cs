/*
 * Smooths two button-driven axes. Each frame, each axis takes its positive button value minus its
 * negative one and eases its current value toward that target. The component exposes itself
 * through a static reference set in Awake.
 */
using UnityEngine;

[System.Serializable]
public class MyAxis
{
	public ButtonExt pos;
	public ButtonExt neg;

	public float cur = 0.0f;

	public void updateAxis(float deltaTime)
	{
		float v = pos.getFloat() - neg.getFloat();
	
		// Moves at most deltaTime*3 per call, so starting from 0 a target of 1 is reached after
		// about a third of a second.
		cur = Mathf.MoveTowards(cur, v, deltaTime *3);
	}
}

public class MyCarInput : MonoBehaviour {

	public static MyCarInput Singleton;
	[SerializeField]
	public MyAxis accel;
	[SerializeField]
	public MyAxis side;
	void Awake()
	{
		Singleton = this;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		accel.updateAxis(Time.deltaTime);
		side.updateAxis(Time.deltaTime);
	}
}
