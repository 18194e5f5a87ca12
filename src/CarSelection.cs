/*
 * Shows selectable cars. A coroutine runs every frame, fading the current car's material toward
 * white and the others toward black. It also glides showCam toward the current car plus adjust,
 * spins that car and fills the stat bars from its CarInfo. With randomCarAtStart, a random car is
 * picked and the others are deactivated instead of darkened. Go loads the scene in levels at the
 * current index, so levels needs one entry per car.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// In Car Select Scene
/// </summary>

public class CarSelection : MonoBehaviour
{

    public int currentCar;
    public bool randomCarAtStart;

    public Transform[] cars;
    Renderer[] carRenderers;

    public Transform showCam;
    public Vector3 adjust;

    public UnityEngine.UI.Text header;
    public UnityEngine.UI.Image speed;
    public UnityEngine.UI.Image accelaration;
    public UnityEngine.UI.Image handling;

    public string[] levels;
     
    // Use this for initialization
    void Start ()
    {
        //  Choose a random car if available
        if (randomCarAtStart)
        {
            // The integer Random.Range excludes its maximum, giving 0 to Length - 1.
            currentCar = Random.Range(0, cars.Length);
        }
        //  Paint all the cars black except the current car
        carRenderers = new Renderer[cars.Length];
        for (int counter = 0; counter < carRenderers.Length; counter++)
        {
            // Only the first Renderer found under each car is recolored.
            carRenderers[counter] = cars[counter].GetComponentInChildren<Renderer>();
        }
        StartCoroutine(CarPainter());

    }

    // Update is called once per frame
    void Update ()
    {

    }
	
    IEnumerator CarPainter()
    {
        while(true)
        {
            for (int counter = 0; counter < carRenderers.Length; counter++)
            {
                if (counter == currentCar)
                {
                    carRenderers[counter].material.color = Color.Lerp(carRenderers[counter].material.color, Color.white, Time.deltaTime * 5);
                    showCam.position = Vector3.Lerp(showCam.position, cars[counter].position + adjust, Time.deltaTime * 5);
                    cars[counter].Rotate(Vector3.up * 20 * Time.deltaTime);
                    header.text = cars[counter].GetComponent<CarInfo>().carName;

                    // Bars divide by fixed maxima: speed by 60, accelaration by 2500, handling by
                    // 5. For example, speed 50 fills 0.83 of its bar.
                    speed.fillAmount = cars[counter].GetComponent<CarInfo>().speed / 60;
                    accelaration.fillAmount = cars[counter].GetComponent<CarInfo>().accelaration / 2500;
                    handling.fillAmount = cars[counter].GetComponent<CarInfo>().handling / 5;

                }
                else
                {
                    if (!randomCarAtStart)
                    carRenderers[counter].material.color = Color.Lerp(carRenderers[counter].material.color, Color.black, Time.deltaTime * 5 );
                    else
                    {
                        cars[counter].gameObject.SetActive(false);
                    }

                }
            }
            // A zero-second wait resumes on the next frame, so the loop runs once per frame.
            yield return new WaitForSeconds(0f);
        }

    }

    /// <summary>
    /// Steps the index up and wraps past the last car to 0; Right steps down and wraps to the last
    /// car.
    /// </summary>
    public void Left()
    {
        currentCar++;
        if (currentCar > cars.Length - 1)
            currentCar = 0;
    }

    public void Right()
    {
        currentCar--;
        if (currentCar < 0)
            currentCar = cars.Length - 1;
    }

    public void Go()
    {
        Initiate.Fade(levels[currentCar], Color.black, 2f);
    }
}
