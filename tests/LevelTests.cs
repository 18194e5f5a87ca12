/*
 * Drives single-player levels with the engine's Boot, Frame and Run calls and checks what
 * GameManager leaves in its UI fields and in PlayerPrefs. xUnit creates a new instance for each
 * test, so the GameTest constructor registers scenes and wipes PlayerPrefs before every test; no
 * best time, star count or unlock carries over. Each test sets axes with Input.SetAxis, advances
 * time, then reads fields such as header, stars and parked. Parallel runs are disabled because
 * tests share static engine, Input and PlayerPrefs state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Scenes as the example builds them; the engine stand-in runs one game at a time.
/// </summary>
public abstract class GameTest
{
    protected GameTest ()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
    }

    protected static void Boot (string scene)
    {
        Engine.Boot(scene);
        Engine.Frame();
    }

    protected static T Find<T> () where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Holds full throttle for at most 1000 frames, stopping early once bay.parked turns true, then
    /// releases the throttle. If the cap is reached first, the assertion fails the test.
    /// </summary>
    protected static void DriveIntoBay (GameManager bay)
    {
        Input.SetAxis("Vertical", 1);
        for (int frame = 0; frame < 1000 && !bay.parked; frame++)
            Engine.Frame();
        Input.SetAxis("Vertical", 0);
        Assert.True(bay.parked);
    }
}

public class LevelTests : GameTest
{
    [Fact]
    public void ParkingWinsTheLevel ()
    {
        Boot("Level1");
        GameManager bay = Find<GameManager>();
        // With the three-star threshold cut to 2, this drive is expected to earn two stars rather
        // than three.
        bay.timeFor3Stars = 2;
        DriveIntoBay(bay);
        Engine.Run(5);

        Assert.Equal("Level Completed", bay.header.text);
        // The best time equals this run's time because the constructor cleared any earlier best.
        Assert.Equal(bay.currentTime, PlayerPrefs.GetFloat("Level1BestTime", 0));
        Assert.Equal("Taken Time : " + bay.currentTime.ToString("F1") + "s", bay.takenText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevel2", 0));
        Assert.Equal(2, PlayerPrefs.GetInt("Level1Stars", 0));
        // Star colours follow the star count: two gold stars, then white for the one not earned.
        Assert.Equal(new[] { bay.gold, bay.gold, Color.white }, System.Array.ConvertAll(bay.stars, star => star.color));
        Assert.True(bay.endGamePanel.activeSelf);
        Assert.True(GameObject.Find("Next").GetComponent<Button>().interactable);
    }

    [Fact]
    public void SlowerWinKeepsTheOldBestTime ()
    {
        // Seeds a best of 1.5 that this drive is expected to exceed, so both the stored value and
        // the label stay at 1.5.
        PlayerPrefs.SetFloat("Level1BestTime", 1.5f);
        Boot("Level1");
        GameManager bay = Find<GameManager>();
        DriveIntoBay(bay);
        Engine.Run(3);

        Assert.Equal(1.5f, PlayerPrefs.GetFloat("Level1BestTime", 0));
        Assert.Equal("Best Time : 1.5s", bay.bestText.text);
    }

    [Fact]
    public void TimeRunsOut ()
    {
        Boot("Level1");
        GameManager bay = Find<GameManager>();
        bay.requiredTime = 3;
        // Reads the static counter first, so the check needs only one more request, whatever
        // earlier tests added.
        int ads = ADsStaticValues.interstitialsAsked;
        Engine.Run(6);

        Assert.Equal("Time Over", bay.header.text);
        // Shows ?? because PlayerPrefs was cleared and no best time exists.
        Assert.Equal("Best Time : ??", bay.bestText.text);
        Assert.Equal(ads + 1, ADsStaticValues.interstitialsAsked);
        Assert.Equal(Color.black, bay.stars[0].color);
        Assert.True(bay.sad.gameObject.activeSelf);
        Assert.False(GameObject.Find("Next").GetComponent<Button>().interactable);
    }

    [Fact]
    public void CrashFailsAndResetsToTheCheckPoint ()
    {
        Boot("Level1");
        GameManager bay = Find<GameManager>();
        CarControllerMobile car = Find<CarControllerMobile>();
        Input.SetAxis("Vertical", 1);
        Engine.Run(1);
        Input.SetAxis("Vertical", 0);
        // Delivers the collision message directly with the Wall's collider instead of steering the
        // car into it.
        car.gameObject.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Wall").GetComponent<BoxCollider>()));
        Engine.Run(3);

        Assert.Equal("Mission Failed", bay.header.text);
        Assert.Equal("Taken Time : Dosen't matter", bay.takenText.text);
        // Three seconds later, the car is expected back within 0.1 of its checkpoint and
        // re-enabled.
        Assert.True((car.currentCheckPoint.position - car.transform.position).magnitude < 0.1f);
        Assert.True(car.enabled);
    }

    [Fact]
    public void KeyboardDrivesAndTurnsTheCar ()
    {
        Boot("Level1");
        CarControllerMobile car = Find<CarControllerMobile>();
        AudioSource engine = car.GetComponent<AudioSource>();
        Assert.Equal(1, engine.pitch);
        Input.SetAxis("Vertical", 1);
        Engine.Run(1);
        float pitch = engine.pitch;
        Input.SetAxis("Horizontal", 0.1f);
        Engine.Run(0.2f);

        Assert.True(car.transform.position.z > 2);
        Assert.InRange(car.transform.eulerAngles.y, 1, 90);
        // Engine pitch starts at 1 and is expected to rise with speed: above 1 after one second,
        // and higher still after a further 0.2 seconds.
        Assert.True(pitch > 1 && engine.pitch > pitch);
    }

    [Fact]
    public void ParkedShareCountsTheCarsBottomCorners ()
    {
        Boot("Level1");
        GameManager bay = Find<GameManager>();
        Transform car = Find<CarControllerMobile>().transform;
        // With the car centred at x 0 the expected share is 0.5. Moving it to x 2.5 halves that to
        // 0.25, which still does not count as parked.
        car.position = new Vector3(0, 0.5f, 25.5f);
        Engine.Run(2);
        Assert.Equal(0.5f, bay.parkingIndicator.fillAmount, 2);

        car.position = new Vector3(2.5f, 0.5f, 25.5f);
        Engine.Run(2);
        Assert.Equal(0.25f, bay.parkingIndicator.fillAmount, 2);
        Assert.False(bay.parked);

        // Moving to z 30 is expected to mark the car parked within a single frame.
        car.position = new Vector3(0, 0.5f, 30);
        Engine.Frame();
        Assert.True(bay.parked);
    }
}
