/*
 * Spins the coin around its z axis at 60 degrees per second; PickUp plays its sound and hides it
 * for two seconds before showing it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Boo.Lang;

[Serializable]
public class coin : MonoBehaviour {
	public virtual void Start () {
	}
	
	public virtual void Update () {
		base.transform.Rotate((new Vector3(0, 0, -60) * Time.deltaTime));
	}
	
	public virtual IEnumerator PickUp () {
		base.audio.Play();
		gameObject.renderer.enabled=false;
		yield return new WaitForSeconds(2);
		gameObject.renderer.enabled = true;
	}
}

#pragma warning restore 1591
