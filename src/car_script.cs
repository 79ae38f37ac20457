/*
 * Moves the object forward along its local z at a constant speed until nulla sets that speed to
 * zero.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class car_script : MonoBehaviour {
	public float speed;
	public virtual void Start () {
		speed = UnityEngine.Random.Range(10, 10);
	}
	
	public virtual void Update () {
		base.transform.Translate((new Vector3(0, 0, speed) * Time.deltaTime));
	}
	public virtual void nulla () {
		speed = 0;
	}
}

#pragma warning restore 1591
