/*
 * Creates a "Fader" object and copies the scene, colour and damp into its Fader component, setting
 * start last.
 */
using UnityEngine;

public static class Initiate {

	public static void Fade(string scene, Color col, float damp){
		GameObject init = new GameObject();
		init.name = "Fader";
		init.AddComponent<Fader>();
		Fader fader = init.GetComponent<Fader>();
		fader.fadeDamp = damp;
		fader.fadeScene = scene;
		fader.fadeColor = col;
		fader.start = true;
	}
	
}
