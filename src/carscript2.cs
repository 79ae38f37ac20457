/*
 * Moves a car forward along local z. Once no camera renders it, it spawns a random car 40 units
 * further along world z and destroys itself.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class carscript2 : MonoBehaviour {
	public float speed;
	public GameObject[] cars;
	public Vector3 rot;
	public virtual void Start () {
		speed = UnityEngine.Random.Range(10, 10);
	}
	
	public virtual void Update () {
		base.transform.Translate((new Vector3(0, 0, speed) * Time.deltaTime));
	}
	
	public virtual void OnBecameInvisible () {
		rot = base.transform.rotation.eulerAngles;
		rot = new Vector3(rot.x - 90, rot.y, rot.z);
		// Range(0, 4) on ints yields an index from 0 to 3, so cars needs at least four entries.
		Instantiate(cars[UnityEngine.Random.Range(0, 4)], base.transform.position+new Vector3(0, 0, 40), Quaternion.Euler(rot));
		Destroy(gameObject);
	}
}

#pragma warning restore 1591
