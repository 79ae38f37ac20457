/*
 * Runs the menu: a touch whose ray through the UI camera hits play, or the k key, shows the
 * loading object and loads scene index 1, while hitting quit exits the application.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class menuscript : MonoBehaviour {
	public GameObject loading;
	public Camera nguiCam;
	public virtual void Start () {
	}
	
	public virtual void Update () {
		foreach (Touch touch in Input.touches) {
			Ray ray = nguiCam.ScreenPointToRay(touch.position);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit)) {
				if (hit.collider.gameObject.name == "play") {
					loading.SetActive(true);
					Application.LoadLevel(1);
				}
 else if (hit.collider.gameObject.name == "quit") {
					Application.Quit();
				}
			}
		}
		if (Input.GetKey("k")) {
			loading.SetActive(true);
			Application.LoadLevel(1);
		}
	}
}

#pragma warning restore 1591
