/*
 * Pulses a full-screen red overlay with sound during the Turn phase, while the current player's
 * first incoming missile has under glowingAtTimeLeft seconds left. Update starts one Animate
 * coroutine and owns the shared animating flag. Clearing that flag outside Turn makes Animate fade
 * alpha and volume out over half a second and then stop the audio. OnGUI draws the texture at
 * alpha times alphaMax.
 */
using UnityEngine;
using System.Collections;

public class GlowWhenLow : MonoBehaviour {

	public Texture2D glowingRed;
	public float glowingAtTimeLeft;
	public float glowingFrequency = 1.0f;
	public float alphaMax = 0.5f;
	private float alpha;
	private GameManager gameManager;
	private bool animating;
	private float volume;
	
	void Start () {
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		volume = audio.volume;
	}
	
	void Update () {
		if(gameManager.CurrentPhase == GameManager.Phase.Turn){
			if(gameManager.Players[gameManager.currentPlayerIndex].Incoming.Count > 0 && gameManager.Players[gameManager.currentPlayerIndex].Incoming[0].timeLeft < glowingAtTimeLeft && !animating){
				animating = true;
				StartCoroutine(Animate());
			}
		}else animating = false;
	}
	
	IEnumerator Animate(){
		alpha = 0;
		audio.volume = volume;
		audio.Play();
		float animTime = Time.time;
		while(animating){
			alpha = Mathf.Sin((Time.time - animTime) * glowingFrequency);
			yield return 0;
		}
		animTime = Time.time + 0.5f;
		var initAlpha = alpha;
		while(animTime > Time.time){
			// The lerp factor goes from 0 when 0.5 s remain to 1 at the end.
			alpha = Mathf.Lerp(initAlpha, 0, 1.0f - ((animTime - Time.time)*2));
			audio.volume = alpha * 0.1f;
			yield return 0;
		}
		alpha = 0;
		audio.Stop();
	}
	
	void OnGUI(){
		GUI.color = new Color(1, 1, 1, alpha * alphaMax);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), glowingRed);
		GUI.color = new Color(1, 1, 1, 1);
	}
}
