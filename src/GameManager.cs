/*
 * Runs one parking round: Update advances a timer, fades the arrow by the car's distance, and
 * measures how much of the car sits inside this object's box collider. The round ends through
 * GameOver with "Won" when all four corners are inside, or with "Lost" when the time limit passes
 * first. The "Touched" state is handled the same way when GameOver is called with it. In
 * single-player the first outcome latches, saves best time and stars to PlayerPrefs under the
 * scene name, and shows the end panel after 2.5 seconds. In multiplayer the timer stays still and
 * a win is reported to MultiplayerGameManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public Image timeIndicator;
	public Image parkingIndicator;

	/// <summary>
	/// Time limit in seconds; currentTime counts up from zero and is clamped to this value.
	/// </summary>
	public float requiredTime = 50;
	public float currentTime = 0;

	/// <summary>
	/// A finish at or under these times earns the second and third star; for example, 35 s with 40
	/// and 30 earns two.
	/// </summary>
	public float timeFor2Stars = 40;
	public float timeFor3Stars = 30;

	/// <summary>
	/// Set only by a win; it blocks the timeout loss and picks the completion sound in
	/// EndPanelEnable.
	/// </summary>
	public bool parked = false;

	private GameObject car;
	private InfoGenerator myInfo;

	public Renderer arrow;
	public GameObject endGamePanel;
	public GameObject GameUI;

	public AudioClip compleatedAudio;
	public AudioClip timeOverAudio;
	public AudioClip failedAudio;
	public AudioClip appluaseAudio;
	public AudioClip booAudio;
	public AudioClip starAudio;
	public AudioClip crashAudio;

	public Color gold;
	public Image[] stars;
	public Text header;
	public Image happy;
	public Image sad;

	public Text bestText;
	public Text takenText;
	public Text requiredText;

	public bool multiplayer = false;
	private Button nextButton;
	public string nextLevelName;

	/// <summary>
	/// over latches the first single-player outcome, and failed tells a crash apart from a timeout
	/// when the end sound is chosen.
	/// </summary>
	private bool over = false;
	private bool failed = false;

	void Start () {

		// Update and GameOver use car without null checks, so a CarControllerMobile must exist
		// when the scene starts.
		myInfo = FindObjectOfType<InfoGenerator>();

		car = FindObjectOfType<CarControllerMobile>().gameObject;
		if(requiredText){
			requiredText.text = "Required Time for 3 stars : " + timeFor3Stars.ToString();
		}

	}
	
	void Update () {

		// The timer freezes once the round is over and never runs in multiplayer.
		if(!over && !multiplayer){
			currentTime += Time.deltaTime;
		}

		// Lost is checked before Won, so once time runs out over is set and a later "Won" call is
		// ignored.
		if(currentTime > requiredTime){
			currentTime = requiredTime;
			if(!parked){
				GameOver("Lost");
			}
		}

		// Remaining-time bar; at 20 s of 50 the fill is 1 - 0.4 = 0.6.
		timeIndicator.fillAmount = 1 - Mathf.Clamp01(currentTime/requiredTime);
		// Eases toward the parked fraction at a rate of 5 per second instead of jumping to it.
		parkingIndicator.fillAmount = Mathf.Lerp(parkingIndicator.fillAmount,GetParkedPercentage(),Time.deltaTime * 5f);

		// In multiplayer over never becomes true, so !parked is what stops "Won" from firing on
		// every frame.
		if(myInfo && GetParkedPercentage() == 1 && !parked && currentTime <= requiredTime){
			GameOver("Won");
		}

		// Distance is measured on the XZ plane, so height is ignored, with this object as the
		// target.
		Vector2 carCenter = new Vector2(car.transform.position.x,car.transform.position.z);
		Vector2 targetPos = new Vector2(transform.position.x,transform.position.z);

		float distance = Vector2.Distance(carCenter,targetPos);

		// Only the arrow's alpha changes: 15 units away gives 0.5, and 30 or more makes it fully
		// opaque.
		arrow.material.color = new Color(arrow.material.color.r,arrow.material.color.g,arrow.material.color.b,Mathf.Clamp01(distance/30));
		
	}


	public void GameOver (string state) {

		if (!over && !multiplayer) {
			switch (state) {

				case "Lost":
				over = true;
					// A stored value of 0 is treated as having no record, because 0 is the default
					// GetFloat returns.
					if (PlayerPrefs.GetFloat (Application.loadedLevelName.ToString () + "BestTime", 0) == 0) {
							bestText.text = "Best Time : ??";
					} else {
							bestText.text = "Best Time : " + PlayerPrefs.GetFloat (Application.loadedLevelName.ToString () + "BestTime", 0).ToString ("F1") + "s";
					}
					takenText.text = "Taken Time : Too Much !!";

				myInfo.Generate ("Time Up");
				car.GetComponent<CarControllerMobile> ().ParkIt ();
				car.GetComponent<AudioSource> ().Stop ();
				car.GetComponent<AudioSource> ().pitch = 1;
				// The 2.5 s delay lets the message and sounds play before EndPanelEnable swaps the
				// UI.
				Invoke ("EndPanelEnable", 2.5f);
				header.text = "Time Over";
					foreach (Image star in stars) {
						star.color = Color.black;
					}
				happy.gameObject.SetActive (false);
				sad.gameObject.SetActive (true);
				car.GetComponent<AudioSource> ().PlayOneShot (booAudio);
				ADsStaticValues.InterAd ();

				break;

			case "Won":
				over = true;
				// Unlocks the next level under "Unlocked" + nextLevelName, which EndPanelEnable
				// reads to enable the Next button.
				PlayerPrefs.SetInt ("Unlocked" + nextLevelName, 1);

				// The record is replaced when there is none or this run is faster; a stored 42.3
				// against 38.0 saves 38.0.
				if (PlayerPrefs.GetFloat (Application.loadedLevelName.ToString () + "BestTime", 0) == 0 || PlayerPrefs.GetFloat (Application.loadedLevelName.ToString () + "BestTime", 0) > currentTime) {
					PlayerPrefs.SetFloat (Application.loadedLevelName.ToString () + "BestTime", currentTime);
				}

				if (PlayerPrefs.GetFloat (Application.loadedLevelName.ToString () + "BestTime", 0) == 0) {
						bestText.text = "Best Time : ??";
					} else {
						bestText.text = "Best Time : " + PlayerPrefs.GetFloat (Application.loadedLevelName.ToString () + "BestTime", 0).ToString ("F1") + "s";
					}
				takenText.text = "Taken Time : " + currentTime.ToString ("F1") + "s";

				// The first star appears at 3 s, after the end panel has opened at 2.5 s.
				StartCoroutine (StarShower ());
				myInfo.Generate ("Parked");
				Invoke ("EndPanelEnable", 2.5f);
				car.GetComponent<AudioSource> ().Stop ();
				car.GetComponent<AudioSource> ().pitch = 1;

				// Set before the invoked EndPanelEnable runs, so the completion sound is chosen.
				parked = true;
				car.GetComponent<CarControllerMobile> ().ParkIt ();
				car.GetComponent<AudioSource> ().PlayOneShot (appluaseAudio);
				break;

			case "Touched":
				over = true;
				failed = true;
					if (PlayerPrefs.GetFloat (Application.loadedLevelName.ToString () + "BestTime", 0) == 0) {
							bestText.text = "Best Time : ??";
					} else {
							bestText.text = "Best Time : " + PlayerPrefs.GetFloat (Application.loadedLevelName.ToString () + "BestTime", 0).ToString ("F1") + "s";
					}
					takenText.text = "Taken Time : Dosen't matter";
				myInfo.Generate ("Crashed");
				car.GetComponent<CarControllerMobile> ().ParkIt ();
				car.GetComponent<AudioSource> ().Stop ();
				car.GetComponent<AudioSource> ().pitch = 1;
				Invoke ("EndPanelEnable", 2.5f);
				header.text = "Mission Failed";
					foreach (Image star in stars) {
						star.color = Color.black;
					}
				happy.gameObject.SetActive (false);
				sad.gameObject.SetActive (true);
				car.GetComponent<AudioSource> ().PlayOneShot (crashAudio);
				ADsStaticValues.InterAd ();

				break;

			}
		}

		// over stays false here, so these cases can repeat. "Touched" disables control instead of
		// ending the round.
		if (multiplayer && !over) {
			switch (state) {
				
			case "Won":
				parked = true;
				if (FindObjectOfType<MultiplayerGameManager> ()) {
					FindObjectOfType<MultiplayerGameManager> ().LevelFinished ();
				}
				car.GetComponent<CarControllerMobile> ().ParkIt ();
				car.GetComponent<AudioSource> ().PlayOneShot (appluaseAudio);
				
				break;
				
			case "Touched":
				
				car.GetComponent<CarControllerMobile> ().ParkIt ();
				myInfo.Generate ("Crashed\nresseting in 1 second to last checkpoint");
				car.GetComponent<CarControllerMobile> ().controllable = false;
				car.GetComponent<AudioSource> ().pitch = 1;
				car.GetComponent<AudioSource> ().PlayOneShot (crashAudio);
				break;
				
			}
		}
			
	}


	/// <summary>
	/// The first star is always given. Each later star is tested on its own against currentTime.
	/// The count is saved only if it beats the stored one; for example, 35 s with thresholds 40 and
	/// 30 saves 2 over a stored 1.
	/// </summary>
	IEnumerator StarShower () {
		int myStars = 1;
		yield return new WaitForSeconds(3f);
		stars[0].color = gold;
		car.GetComponent<AudioSource>().PlayOneShot(starAudio);
		yield return new WaitForSeconds(.5f);
		if(currentTime <= timeFor2Stars){
			stars[1].color = gold;
			myStars = 2;
			car.GetComponent<AudioSource>().PlayOneShot(starAudio);
		}
		yield return new WaitForSeconds(.5f);
		if(currentTime <= timeFor3Stars){
			stars[2].color = gold;
			myStars = 3;
			car.GetComponent<AudioSource>().PlayOneShot(starAudio);
		}

		if(myStars > PlayerPrefs.GetInt(Application.loadedLevelName.ToString() + "Stars",0)){
			PlayerPrefs.SetInt(Application.loadedLevelName.ToString() + "Stars",myStars);
		}

	}

	/// <summary>
	/// Completion sound if parked, time-over sound if not failed, and the failed sound otherwise.
	/// </summary>
	void  EndPanelEnable (){
		if(parked){
			car.GetComponent<AudioSource>().PlayOneShot(compleatedAudio);
		}else if(!failed){
			car.GetComponent<AudioSource>().PlayOneShot(timeOverAudio);
		}
		else{
			car.GetComponent<AudioSource>().PlayOneShot(failedAudio);
		}

		GameUI.SetActive(false);	
		// The panel is enabled before the search below, because GameObject.Find only returns
		// active objects.
		endGamePanel.SetActive (true);

		if(GameObject.Find("Next").GetComponent<Button>()){
			nextButton = GameObject.Find("Next").GetComponent<Button>();
			if(nextButton && PlayerPrefs.GetInt("Unlocked" + nextLevelName,0) == 0){
				nextButton.interactable = false;
			}
			if(nextButton && PlayerPrefs.GetInt("Unlocked" + nextLevelName,0) == 1){
				nextButton.interactable = true;
			}
		}
	}

	/// <summary>
	/// Tests the four bottom corners of the car's box collider against the target's world-space
	/// bounds and adds 25 for each corner inside. The result is 0, 0.25, 0.5, 0.75 or 1.
	/// </summary>
	float GetParkedPercentage () {

		BoxCollider target = transform.GetComponent<BoxCollider>();
		BoxCollider car_ = car.GetComponent<BoxCollider>();

		float indicator = 0;
		float indicatorAmount = 25;

		Vector3[] corPoints = new Vector3[4];

		// Half of each size, with y negated, gives a bottom corner. The order goes around the
		// rectangle, so DrawLine joins neighbouring corners.
		corPoints[0] = car_.transform.TransformPoint(car_.center + new Vector3(car_.size.x,-car_.size.y,car_.size.z) * 0.5f);
		corPoints[1] = car_.transform.TransformPoint(car_.center + new Vector3(-car_.size.x,-car_.size.y,car_.size.z) * 0.5f);
		corPoints[2] = car_.transform.TransformPoint(car_.center + new Vector3(-car_.size.x,-car_.size.y,-car_.size.z) * 0.5f);
		corPoints[3] = car_.transform.TransformPoint(car_.center + new Vector3(car_.size.x,-car_.size.y,-car_.size.z) * 0.5f);

		for (int i = 0; i < corPoints.Length; i++) {

			if(target.bounds.Contains(corPoints[i])){
				indicator += indicatorAmount;
			}
			if(i > 0){
				Debug.DrawLine(corPoints[i],corPoints[i-1],Color.red);
			}
		}
		return (indicator/100);
	}
}
