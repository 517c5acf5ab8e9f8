/*
 * GotoGameClick plays the click clip through this object's AudioSource and loads the scene at
 * build index 1.
 */
using UnityEngine;
using TMPro;

public class StartAnimation : MonoBehaviour {

	public TextMeshProUGUI StartGameText;
	public TextMeshProUGUI GameTitleText;
	//sound
	public AudioClip acOnClick;
	// Use this for initialization
	void Awake () {
	}

	void Start () {
	}
	public void GotoGameClick()
	{
		GetComponent<AudioSource>().PlayOneShot(acOnClick);
		Application.LoadLevel (1);
	}
}
