/*
 * Move pushes the target object 9867 units further along world z and keeps its x and y.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class moverscript : MonoBehaviour {
	public GameObject whichToMove;
	public virtual void Move () {
		var zz = whichToMove.transform.position.z+9867;
		var nPos = whichToMove.transform.position;
		nPos.z = zz;
		whichToMove.transform.position = nPos;
	}
}

#pragma warning restore 1591
