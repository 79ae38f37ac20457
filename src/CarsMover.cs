/*
 * Shifts the target object along world z by moveNum units whenever Move is received, such as from
 * the bike's trigger.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class CarsMover : MonoBehaviour {
	public int moveNum;
	public GameObject whichToMove;
	public virtual void Move () {
		var zz = whichToMove.transform.position.z + moveNum;
		var nPos = whichToMove.transform.position;
		nPos.z = zz;
		whichToMove.transform.position = nPos;
	}
}

#pragma warning restore 1591
