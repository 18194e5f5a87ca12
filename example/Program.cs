using System;
using System.Linq;
using UnityEngine;

// The start: boots the car-selection scene, picks a car, presses Go, lets the fade load the level,
// drives the car into the bay with the keyboard axes and prints what the end panel shows.
Scenes.Register();
Engine.Boot("CarSelection");
Engine.Run(1);

CarSelection selection = UnityEngine.Object.FindObjectOfType<CarSelection>();
selection.Left();
selection.Right();
Engine.Run(1);
Console.WriteLine("Car: " + selection.header.text);
selection.Go();
Engine.Run(2);
Console.WriteLine("Scene: " + Application.loadedLevelName);

GameManager bay = UnityEngine.Object.FindObjectOfType<GameManager>();
Input.SetAxis("Vertical", 1);
while (!bay.parked && Time.time < 60)
    Engine.Frame();
Input.SetAxis("Vertical", 0);
Engine.Run(5);

Console.WriteLine(bay.header.text);
Console.WriteLine(bay.bestText.text);
Console.WriteLine(bay.takenText.text);
Console.WriteLine("Stars: " + bay.stars.Count(star => star.color.Equals(bay.gold)) + " of " + bay.stars.Length);
Console.WriteLine("Next: " + (GameObject.Find("Next").GetComponent<UnityEngine.UI.Button>().interactable ? "enabled" : "disabled"));
