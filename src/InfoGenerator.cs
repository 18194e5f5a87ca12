/*
 * Shows a message by spawning the infoShower prefab at the origin and writing the text into its
 * first grandchild's Text.
 */
using UnityEngine;

public class InfoGenerator : MonoBehaviour {

	public GameObject infoShower;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void Generate (string info){
		GameObject thing = Instantiate(infoShower,Vector3.zero, Quaternion.identity) as GameObject;
		thing.transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = info;
	}
}
