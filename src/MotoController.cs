/*
 * Drives the player's bike: touches and keys set steering and nitro, speed eases toward a cap, and
 * the nitro state sets the camera view and the score modifier sent to the game manager. Trigger
 * contacts collect coins, forward Move to movers and cars, or flag a crash that the next Update
 * turns into one crash sequence.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class MotoController : MonoBehaviour {
	public AudioClip soundfirst;
	public AudioClip soundsecond;
	public AudioClip crashsound;
	public float speed = 0;
	public float maxSpeed = 50;
	public bool dead = false;
	public bool end = false;
	public GameObject gameManager;
	public GameObject loadingOB;
	public GameObject left;
	public GameObject right;
	public GameObject crashedObj;
	public GameObject counterBG;
	public GameObject counterLabel;
	public bool oncedone = false;
	public Camera nguiCam;
	public string direction;
	public Animator anim;
	public GameObject nitro;
	public Camera mainCamera;
	public GameObject cars1;
	public GameObject cars2;
	public bool nitroB = false;
	public GameObject nitroq;
	public virtual void Start () {
		base.audio.clip = soundfirst;
		base.audio.Play();
	}
	
	public virtual void OnTriggerEnter (Collider col) {
		// Anything not named coin or mover and not tagged cars is a crash, and both traffic groups
		// are stopped through nulla.
		if (((col.gameObject.name != "coin") && (col.gameObject.name != "mover")) && (col.gameObject.tag != "cars")) {
			dead = true;
			anim.SetBool("death", true);
			cars1.SendMessage("nulla");
			cars2.SendMessage("nulla");
		}
 else {
			if (col.gameObject.name == "coin") {
				col.gameObject.SendMessage("PickUp");
				gameManager.SendMessage("AddPoint");
			}
 else {
				if (col.gameObject.name == "mover") col.gameObject.SendMessage("Move");
 else if (col.gameObject.tag == "cars") {
					col.gameObject.SendMessage("Move");
				}
			}
		}
	}
	
	public virtual void Update () {
		foreach (Touch touch in Input.touches) {
			Ray ray = nguiCam.ScreenPointToRay(touch.position);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit)) {
				if (hit.collider.gameObject.name == "nitro") nitroB = true;
 else if (!(touch.position.x >= (Screen.width / 2)) && (hit.collider.gameObject.name != "nitro")) {
					direction = "left";
				}
 else if (!(touch.position.x <= (Screen.width / 2))) direction = "right";
				if (hit.collider.gameObject.name == "restart") {
					crashedObj.SetActive(false);
					loadingOB.SetActive(true);
					Application.LoadLevel("1");
				}
 else if (hit.collider.gameObject.name == "exit") {
					Application.LoadLevel("menu");
				}
			}
			// Any ending touch clears steering and nitro, so both last only while held.
			if ((touch.phase == TouchPhase.Ended) || (touch.phase == TouchPhase.Canceled)) {
				direction = "none";
				nitroB = false;
			}
		}
		if (end && !base.audio.isPlaying) base.audio.enabled = false;
		// Each time the clip stops, soundsecond is started again, which loops it; after a crash
		// the source is disabled once the crash sound ends.
		if (!base.audio.isPlaying) {
			base.audio.clip = soundsecond;
			base.audio.Play();
		}
		// Closes 0.5% of the gap to maxSpeed each frame: from 0 with a cap of 50, the first step
		// gives 0.25.
		speed = Mathf.Lerp(speed, maxSpeed, 0.005f);
		if (dead == false) base.transform.Translate((new Vector3(0, 0, -speed) * Time.deltaTime));
 else if (dead == true) {
			gameManager.SendMessage("Dead");
			end = true;
			deadf();
			maxSpeed = 0;
			speed = 0;
			gameObject.collider.enabled = false;
			base.audio.clip = crashsound;
			base.audio.Play();
			dead = false;
		}
		// Steering stops once end is set; a key or touch direction slides the bike 5 units per
		// second along local x and sets the turn animation.
		if (!(end)) if (Input.GetKey("a") || (direction == "left")) {
			anim.SetBool("run", false);
			base.transform.Translate((new Vector3(1, 0, 0) * Time.deltaTime * 5));
			anim.SetFloat("turn", 1);
		}
 else if (Input.GetKey("d") || (direction == "right")) {
			anim.SetBool("run", false);
			base.transform.Translate((new Vector3(-1, 0, 0) * Time.deltaTime * 5));
			anim.SetFloat("turn", -1);
		}
 else {
			anim.SetFloat("turn", 0);
			anim.SetBool("run", true);
		}
		if (Input.GetKey("l")) {
			crashedObj.SetActive(false);
			loadingOB.SetActive(true);
			Application.LoadLevel("1");
		}
		// Nitro widens the view toward 70 and pulls speed toward 50 while the score modifier is 3;
		// without it the modifier is 1, the plain rate.
		if (nitroB) {
			mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView, 70, 0.03f);
			speed = Mathf.Lerp(speed, 50, 0.03f);
			nitro.SetActive(true);
			gameManager.SendMessage("modfunc", 3);
		}
 else {
			mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView, 60, 0.1f);
			speed = Mathf.Lerp(speed, maxSpeed, 0.002f);
			nitro.SetActive(false);
			gameManager.SendMessage("modfunc", 1);
		}
	}
	
	public virtual void deadf () {
		nitroq.SetActive(false);
		nitroB = false;
		crashedObj.SetActive(true);
		left.SetActive(false);
		right.SetActive(false);
		counterBG.SetActive(false);
		counterLabel.SetActive(false);
	}
}

#pragma warning restore 1591
