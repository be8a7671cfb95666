/*
 * Animates and collects a pickup whose sprite lives under this object's parent. Until collected,
 * or for good when infinite, the sprite rocks about the z axis. Once collected it drifts toward
 * its start position plus updrift and shrinks, and the parent is destroyed. OnTriggerEnter rewards
 * a live Player with the first set flag among banana, coin, powerUp and healthUp.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class KG_JJ_PickUp : MonoBehaviour
{
private bool phaseRight;
public Vector3 updrift = new Vector3(5, 5, 0);
private bool triggered;
private Vector3 updriftPos;
public bool banana;
public bool coin;
public bool healthUp;
public bool powerUp;
public int powerUpMode = 1;
public AudioClip soundCollectBanana;
public AudioClip soundCollectCoin;
public AudioClip soundCollectHeart;
protected static GameObject player;
public bool infinite;
protected Sprite sprite;
protected GameObject parent;
protected float angle;

public void Start(){
	parent = this.transform.parent.gameObject;
	sprite = this.transform.parent.GetComponentInChildren<Sprite>();
	updriftPos = sprite.transform.position + updrift;
}

public void Update () {
	// Angle starts at 0, so the first frame flips phaseRight; the sprite then swings between about
	// 10 and 60 degrees, about a second each way at 50 degrees per second.
	if(infinite || !triggered){
		if(phaseRight){
			angle += 50*Time.deltaTime;
			if(angle > 60)
				phaseRight = false;
		}else{
			angle -= 50*Time.deltaTime;
			if(angle < 10)
				phaseRight = true;
		}
		sprite.transform.rotation = Quaternion.AngleAxis(angle, new Vector3(0,0,1));
	} else {
		sprite.transform.position = Vector3.Lerp(sprite.transform.position, updriftPos, Time.deltaTime*2);
		sprite.transform.localScale = Vector3.Lerp(sprite.transform.localScale, new Vector3(0,0,0), Time.deltaTime*2);
		// This branch runs every frame, so a KillPickUp starts each frame; the parent goes one
		// second after the first.
		StartCoroutine(KillPickUp());
	}
}

public void OnTriggerEnter (Collider other) {
	if(other.gameObject.tag == "Player" && !other.gameObject.transform.parent.GetComponent<CharController>().isDead){
		sprite.particleSystem.Play();
		if(banana && !triggered){
			other.transform.GetComponent<ItemCounterSCR>().bananas = other.transform.GetComponent<ItemCounterSCR>().bananas + 1;
			// Infinite pickups leave triggered false, so they pay out on every entry and never
			// drift away.
			triggered = !infinite;
			audio.clip = soundCollectBanana;
			if(SaveManager.soundEnabled && !SaveManager.soundMuted) audio.Play();
		} else if (coin && !triggered){
			other.transform.GetComponent<ItemCounterSCR>().coins = other.transform.GetComponent<ItemCounterSCR>().coins + 1;
			triggered = !infinite;
			audio.clip = soundCollectCoin;
			if(SaveManager.soundEnabled && !SaveManager.soundMuted) audio.Play();
		} else if (powerUp && !triggered){
			other.transform.parent.GetComponent<CharController>().ChangePowerUp(powerUpMode);
			triggered = !infinite;
		} else if (healthUp && !triggered){
			// The heart is used up even at full health; only the heal is skipped.
			if (other.transform.parent.GetComponent<CharController>().health < 3)
				other.transform.parent.GetComponent<CharController>().Heal(1);
			triggered = !infinite;
			audio.clip = soundCollectHeart;
			if(SaveManager.soundEnabled && !SaveManager.soundMuted) audio.Play();
		}
	}	
}

public IEnumerator KillPickUp () {
	yield return new WaitForSeconds (1);
	Destroy (parent);
}
}
