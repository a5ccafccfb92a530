using UnityEngine;


/// <summary>
/// A box before a node on a road that leads into it; tells owner when a TestCarExt enters and
/// leaves.
/// </summary>
public class TrafficTrigger : MonoBehaviour
{
	public TrafficNode owner;

	public void setupTrigger()
	{
		GetComponent<Collider>().isTrigger = true;
	}

	void OnTriggerEnter(Collider other)
	{
		TestCarExt c = other.GetComponentInParent<TestCarExt>();
		if(c != null)
		{
			owner.onCarEntered(c);
		}
	}

	void OnTriggerExit(Collider other)
	{
		TestCarExt c = other.GetComponentInParent<TestCarExt>();
		if(c != null)
		{
			owner.onCarLeft(c);
		}
	}
}
