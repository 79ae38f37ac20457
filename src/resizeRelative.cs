/*
 * Sizes and places this object from the current screen size, once in Start and again every frame
 * in Update, so resolution changes are followed.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class resizeRelative : MonoBehaviour {
	public float widthModifier = 1;
	public float heightModifier = 1;
	public float xPosition = 1;
	public float yPosition = 1;
	public virtual void Start () {
		// Scale is the screen size divided by its modifier: an 800-pixel width with widthModifier
		// 4 gives an x scale of 200.
		var width = Screen.width/widthModifier;
		var localScale = gameObject.transform.localScale;
		localScale.x = width;
		gameObject.transform.localScale = localScale;
		var height = Screen.height/heightModifier;
		localScale = gameObject.transform.localScale;
		localScale.y = height;
		gameObject.transform.localScale = localScale;
		// Position is the screen size minus that size over its divisor: width 800 with xPosition 2
		// gives 400, and xPosition 1 gives 0.
		var newWidth = Screen.width-(Screen.width/xPosition);
		var localPosition = gameObject.transform.localPosition;
		localPosition.x = newWidth;
		gameObject.transform.localPosition = localPosition;
		// These are float divisions, so a zero modifier or divisor yields an infinite value rather
		// than an exception.
		var newHeight = Screen.height-(Screen.height/yPosition);
		localPosition = gameObject.transform.localPosition;
		localPosition.y = newHeight;
		gameObject.transform.localPosition = localPosition;
	}
	
	public virtual void Update () {
		var width = Screen.width/widthModifier;
		var localScale = gameObject.transform.localScale;
		localScale.x = width;
		gameObject.transform.localScale = localScale;
		var height = Screen.height/heightModifier;
		localScale = gameObject.transform.localScale;
		localScale.y = height;
		gameObject.transform.localScale = localScale;
		var newWidth = Screen.width-(Screen.width/xPosition);
		var localPosition = gameObject.transform.localPosition;
		localPosition.x = newWidth;
		gameObject.transform.localPosition = localPosition;
		var newHeight = Screen.height-(Screen.height/yPosition);
		localPosition = gameObject.transform.localPosition;
		localPosition.y = newHeight;
		gameObject.transform.localPosition = localPosition;
	}
}

#pragma warning restore 1591
