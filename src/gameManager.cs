/*
 * Keeps the distance score from time and coins, scaled by the modifier the bike sends each frame,
 * shows it, and stores a new best in PlayerPrefs.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class gameManager : MonoBehaviour {
	public int points = 0;
	public float timer = 0;
	public bool dead = false;
	public UILabel myLabel;
	public UILabel newscore;
	public UILabel bestscore;
	public int modifier = 0;
	public GameObject loadingOB;
	public int highscore = 0;
	public virtual void Start () {
	}
	
	public virtual void Update () {
		highscore = PlayerPrefs.GetInt("bestscore");
		if (points > highscore) PlayerPrefs.SetInt("bestscore", points);
		newscore.text = points+" m";
		bestscore.text = ""+highscore+" m";
		myLabel.text = points+" m";
		if (dead == false) {
			timer += (Time.deltaTime/3)*modifier;
			// The cast truncates, so nothing is added until timer reaches 1, which takes about 180
			// frames at 60 fps with modifier 1; after that each frame adds more as timer keeps
			// rising.
			points = (int)(points + timer);
		}
	}
	
	public virtual void AddPoint () {
		// A coin is worth 15 times the modifier, so 45 with nitro and 15 without.
		points += 15*modifier;
	}
	
	public virtual void Dead () {
		dead = true;
	}
	
	public virtual void modfunc (int newModifier) {
		modifier = newModifier;
	}
}

#pragma warning restore 1591
