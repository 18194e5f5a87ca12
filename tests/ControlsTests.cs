/*
 * Drives scenes built by Scenes frame by frame and checks the controls: choosing a car and its
 * stat bars, the cycling and saved camera views, touch buttons and the steering wheel, music that
 * outlives a scene load, the timed info popup and the fire truck's joystick. Each test boots a
 * scene, then acts through public methods or made-up pointer events. It advances time with
 * Engine.Run or Engine.Frame and checks fields, PlayerPrefs or whether objects still exist.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ControlsTests : GameTest
{
    /// <summary>
    /// The wheel and stick measure a pointer from their own transform position, so these points are
    /// read against where Scenes places them.
    /// </summary>
    static PointerEventData At (float x, float y)
    {
        return new PointerEventData { position = new Vector2(x, y) };
    }

    [Fact]
    public void ChoosingACar ()
    {
        Boot("CarSelection");
        CarSelection selection = Find<CarSelection>();
        selection.Right();
        Assert.Equal(1, selection.currentCar);
        Engine.Run(2);

        Assert.Equal("Fire Truck", selection.header.text);
        // Each bar is expected to show its stat over a maximum: 35 of 60, 900 of 2500 and 2 of 5.
        Assert.Equal(35 / 60f, selection.speed.fillAmount, 3);
        Assert.Equal(900 / 2500f, selection.accelaration.fillAmount, 3);
        Assert.Equal(2 / 5f, selection.handling.fillAmount, 3);
        Assert.True(selection.cars[0].GetComponentInChildren<Renderer>().material.color.r < 0.01f);
        Assert.True(selection.cars[1].GetComponentInChildren<Renderer>().material.color.r > 0.99f);
        selection.Left();
        Assert.Equal(0, selection.currentCar);
        // A second Left from the first car is expected to wrap round to the fire truck, whose
        // level is Level2.
        selection.Left();
        selection.Go();
        Engine.Run(1);
        Assert.Equal("Level2", Application.loadedLevelName);

        Engine.Boot("CarSelection");
        selection = Find<CarSelection>();
        selection.randomCarAtStart = true;
        Engine.Frame();
        Assert.True(selection.cars[selection.currentCar].gameObject.activeSelf);
        Assert.False(selection.cars[1 - selection.currentCar].gameObject.activeSelf);
    }

    [Fact]
    public void CameraViewsCycleAndAreKept ()
    {
        Boot("Level1");
        CameraSwitch switcher = Find<CameraSwitch>();
        SmoothFollow follow = Find<SmoothFollow>();
        CarControllerMobile car = Find<CarControllerMobile>();
        Assert.False(follow.enabled);
        Assert.Equal(car.cameraForCar, follow.transform.parent);

        switcher.SwitchCam();
        Assert.Equal(2, PlayerPrefs.GetInt("CamSwitchValue", 0));
        Input.SetAxis("Vertical", 1);
        Engine.Run(3);
        Assert.Null(follow.transform.parent);
        Assert.InRange(car.transform.position.z - follow.transform.position.z, 5, 20);
        Assert.InRange(follow.transform.position.y, 4, 6);

        switcher.SwitchCam();
        Assert.Equal(10, follow.height);
        // The chosen view and the follow height of 10 are expected to outlive a reboot of the
        // level.
        Boot("Level1");
        follow = Find<SmoothFollow>();
        Assert.True(follow.enabled);
        Assert.Equal(10, follow.height);
        switcher = Find<CameraSwitch>();
        switcher.SwitchCam();
        Assert.Equal(1, PlayerPrefs.GetInt("CamSwitchValue", 0));
    }

    [Fact]
    public void TouchButtonsAndWheelDriveTheCar ()
    {
        Boot("Level1");
        CarControllerMobile car = Find<CarControllerMobile>();
        car.controlType = CarControllerMobile.ControlTypes.Mobile;
        TouchControls touch = Find<TouchControls>();
        touch.Forward();
        Engine.Run(1);
        Assert.Equal(1, touch.movement.y);
        Assert.True(car.transform.position.z > 2);
        Assert.InRange(touch.speedNeedle.rotation.eulerAngles.z, 1, 115);

        // A finger straight above the centre (200, 200) is at angle 0, and dragging it level to
        // the right is 90 degrees clockwise. The wheel turns 90 of its 200 degrees and reads 90 /
        // 200 = 0.45.
        touch.mySteerWheel.OnPointerDown(At(200, 300));
        touch.mySteerWheel.OnDrag(At(300, 200));
        Engine.Frame();
        Assert.Equal(0.45f, touch.movement.x, 3);
        touch.mySteerWheel.OnPointerUp(At(300, 200));
        // Once released, the wheel turns back at 400 degrees a second, so 90 degrees is gone after
        // 0.225 s, well inside this second.
        Engine.Run(1);
        Assert.Equal(0, touch.movement.x);

        touch.usesSteerWheel = false;
        touch.usesButtonsToSteer = true;
        touch.Left();
        touch.Reverse();
        Engine.Run(1);
        Assert.Equal(new Vector2(-1, -1), touch.movement);
    }

    [Fact]
    public void MusicOutlivesTheLoadAndToggles ()
    {
        Boot("CarSelection");
        BGMusic music = Find<BGMusic>();
        Find<CarSelection>().Go();
        Engine.Run(1);
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.True(music);
        Find<CameraSmothShake>().enabled = false;
        Engine.Frame();
        Assert.Equal(Find<AudioListener>().transform.position, music.transform.position);

        AudioSource source = music.GetComponent<AudioSource>();
        Assert.False(music.Toggle());
        Assert.False(source.enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
        Assert.True(music.Toggle());
        Assert.True(source.enabled && source.isPlaying);
    }

    [Fact]
    public void InfoPopupShowsItsTextThenGoes ()
    {
        Boot("Level1");
        Find<InfoGenerator>().Generate("Hello");
        DestroyAfter popup = Find<DestroyAfter>();
        Assert.Equal("Hello", popup.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
        // Just past the popup's 3-second life it is expected to be destroyed.
        Engine.Run(popup.life + 0.1f);
        Assert.False(popup);
    }

    [Fact]
    public void JoystickTurnsAndTiltsTheNozzle ()
    {
        Boot("Level2");
        JoyStick stick = Find<JoyStick>();
        FireTruckNossleControl nozzle = Find<FireTruckNossleControl>();
        // The stick's centre is (1100, 200) and its radius 60. A finger 200 to the right is
        // clamped to (60, 0), which is full right.
        stick.OnDrag(At(1300, 200));
        Assert.Equal(1, stick.GetAxis("Horizontal"), 3);
        Engine.Run(2);
        Assert.Equal(60, nozzle.nosselBase.localEulerAngles.y, 1);

        stick.OnDrag(At(1100, 400));
        Engine.Run(2);
        Assert.Equal(0, nozzle.nosselBase.localEulerAngles.y, 1);
        // Dragged straight up, the stick gives full Vertical and no Horizontal. The expected tilt
        // of 333 is -27 in the 0..360 range that eulerAngles returns.
        Assert.Equal(333, nozzle.nossel.localEulerAngles.x, 1);
        stick.OnPointerUp(At(1100, 400));
        // Lifting the finger recentres the knob, so both axes read 0.
        Assert.Equal(0, stick.GetAxis("Vertical"));
    }
}
