using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits in every level scene. The level brings in a fresh presenter (CarPresentation, loaded
/// additively) and, once it has woken, starts the drive through postLevelLoad. This works for a
/// level chosen in the menu and for one started straight from the engine alike.
/// </summary>
public class LevelStarter : MonoBehaviour {

	IEnumerator Start () {
		SceneManager.LoadScene ("CarPresentation", LoadSceneMode.Additive);

		// The additive load completes on a later frame; the presenter sets instance in Awake.
		while (CarPresenter.instance == null) {
			yield return null;
		}
		CarPresenter.instance.postLevelLoad ();
	}
}
