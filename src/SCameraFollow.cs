/*
 * Each frame moves this object a fixed fraction, smooth, of the way to the player, so 1 snaps to
 * the player and 0 never moves.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class SCameraFollow : MonoBehaviour {
	public Transform player;
	public float smooth;
	public virtual void Update () {
		gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, player.position, smooth);
	}
}

#pragma warning restore 1591
