/*
 * moveForward shifts this object 9867 units along world z, while Start and Update do nothing.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class roadmodifier : MonoBehaviour {
	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
	
	public virtual void moveForward () {
		var zz = gameObject.transform.position.z+9867;
		var nPos = gameObject.transform.position;
		nPos.z = zz;
		gameObject.transform.position = nPos;
	}
}

#pragma warning restore 1591
