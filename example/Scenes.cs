/*
 * Builds every scene of the game in code. Register maps each scene name to a builder in
 * Engine.scenes. Each builder creates GameObjects through Add, fills their components' public
 * fields the way the inspector would, and links the components to each other. CarSelect makes the
 * selection screen with two show cars. Level builds one parking level, and its flags add a
 * fire-truck nozzle and joystick or a multiplayer lobby.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part that the scene files would hold: builds each scene in code from the game's
/// classes, wired as the editor would wire them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The three levels form a chain through the bay's nextLevelName: Level1 leads to Level2, the
    /// fire-truck level, and Level2 leads to MPLevel, the multiplayer level, which is given an
    /// empty next name.
    /// </summary>
    public static void Register ()
    {
        Engine.scenes["CarSelection"] = CarSelect;
        Engine.scenes["Level1"] = () => Level("Level2", false, false);
        Engine.scenes["Level2"] = () => Level("MPLevel", true, false);
        Engine.scenes["MPLevel"] = () => Level("", false, true);
    }

    /// <summary>
    /// Makes a new GameObject with one component of type T and puts it under parent, or at the root
    /// when parent is null. The caller gets the component back and reaches the object or transform
    /// through it.
    /// </summary>
    static T Add<T> (string name, Transform parent = null) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        T component = go.AddComponent<T>();
        go.transform.parent = parent;
        return component;
    }

    /// <summary>
    /// A silent mono clip of the given length at 44100 samples a second. Clip(2) asks for 88200
    /// samples, which the clip's length turns back into 2 seconds.
    /// </summary>
    static AudioClip Clip (float seconds)
    {
        return AudioClip.Create("blank", (int)(seconds * 44100), 1, 44100, false);
    }

    /// <summary>
    /// The selection screen: one camera that carries the listener, the background music source, and
    /// a CarSelection. The CarSelection gets two show cars 5 units either side of the origin, its
    /// three stat bars and one level per car in the same order.
    /// </summary>
    static void CarSelect ()
    {
        Camera showCam = Add<Camera>("ShowCam");
        showCam.gameObject.AddComponent<AudioListener>();
        Add<AudioSource>("BGMusic").gameObject.AddComponent<BGMusic>();

        CarSelection selection = Add<CarSelection>("CarSelection");
        selection.cars = new[] { ShowCar("Sedan", 50, 1500, 3, -5), ShowCar("Fire Truck", 35, 900, 2, 5) };
        selection.showCam = showCam.transform;
        selection.adjust = new Vector3(0, 2, -6);
        selection.header = Add<Text>("Header");
        selection.speed = Add<Image>("Speed");
        selection.accelaration = Add<Image>("Accelaration");
        selection.handling = Add<Image>("Handling");
        selection.levels = new[] { "Level1", "Level2" };
    }

    /// <summary>
    /// One show car: a CarInfo root holding the name and stats, with a Renderer child named Body,
    /// placed at x. The returned root is what CarSelection shows or hides.
    /// </summary>
    static Transform ShowCar (string carName, float speed, float accelaration, float handling, float x)
    {
        CarInfo info = Add<CarInfo>(carName);
        info.carName = carName;
        info.speed = speed;
        info.accelaration = accelaration;
        info.handling = handling;
        info.transform.position = new Vector3(x, 0, 0);
        Add<Renderer>("Body", info.transform);
        return info.transform;
    }

    /// <summary>
    /// One parking level. nextLevel is the scene the bay moves on to, fireTruck adds the nozzle and
    /// its joystick, and multiplayer adds the lobby and the opponent's car.
    /// </summary>
    static void Level (string nextLevel, bool fireTruck, bool multiplayer)
    {
        // The ground box spans y -1 to 0, so its top face is the plane y = 0.
        BoxCollider ground = Add<BoxCollider>("Ground");
        ground.gameObject.tag = "Ground";
        ground.size = new Vector3(200, 1, 200);
        ground.center = new Vector3(0, -0.5f, 0);
        // The wall fills x 5.5 to 6.5 and z 25 to 35, along the bay's right-hand side.
        BoxCollider wall = Add<BoxCollider>("Wall");
        wall.gameObject.tag = "Untouchable";
        wall.transform.position = new Vector3(6, 1, 30);
        wall.size = new Vector3(1, 2, 10);

        // The car starts at y 0.5, so its 2 x 1 x 4 box reaches from y 0 to 1 and sits on the
        // ground's top face.
        CarControllerMobile car = Add<CarControllerMobile>(fireTruck ? "FireTruck" : "Car");
        car.transform.position = new Vector3(0, 0.5f, 0);
        car.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
        car.gameObject.AddComponent<Rigidbody>().mass = 1200;
        car.gameObject.AddComponent<AudioSource>();
        Add<Renderer>("Body", car.transform);
        car.carStartSFX = Clip(1);
        car.carSkid = Clip(0.5f);
        car.gears = new float[] { 10, 20, 30, 40, 50 };
        car.steerWheels = new[] { Add<Transform>("WheelFL", car.transform), Add<Transform>("WheelFR", car.transform) };
        car.normalWheels = new[] { Add<Transform>("WheelRL", car.transform), Add<Transform>("WheelRR", car.transform) };
        car.cameraForCar = Add<Transform>("Dashboard", car.transform);
        car.cameraForCar.localPosition = new Vector3(-0.4f, 0.6f, 0.2f);
        car.rearCamDistance = new Vector3(0, 0.8f, -2);
        car.currentCheckPoint = Add<Transform>("CheckPoint");
        car.currentCheckPoint.position = car.transform.position;
        Camera rearView = Add<Camera>("RearView", car.transform);

        // The follow rig starts 10 behind and 5 above the origin, the same offset as
        // SmoothFollow's default distance and height, and the main camera hangs under it.
        SmoothFollow follow = Add<SmoothFollow>("CameraRig");
        follow.transform.position = new Vector3(0, 5, -10);
        CameraSmothShake shaker = Add<CameraSmothShake>("Main Camera", follow.transform);
        shaker.gameObject.AddComponent<Camera>();
        shaker.gameObject.AddComponent<AudioListener>();
        CameraSwitch switcher = follow.gameObject.AddComponent<CameraSwitch>();
        switcher.enabled = false;
        switcher.camFollower = follow;
        switcher.shaker = shaker;
        switcher.rearView = rearView;
        switcher.rearViewGraphic = new GameObject("RearViewGraphic");

        // The bay sits 30 units ahead of the car. Its 4 x 2 x 7 box covers x -2 to 2 and z 26.5 to
        // 33.5, which the car reaches by driving straight ahead.
        GameManager bay = Add<GameManager>("ParkingBay");
        bay.transform.position = new Vector3(0, 0, 30);
        bay.gameObject.AddComponent<BoxCollider>().size = new Vector3(4, 2, 7);
        bay.multiplayer = multiplayer;
        bay.nextLevelName = nextLevel;
        bay.arrow = Add<Renderer>("Arrow");
        bay.gold = new Color(1, 0.84f, 0);
        bay.compleatedAudio = bay.timeOverAudio = bay.failedAudio = bay.appluaseAudio = Clip(2);
        bay.booAudio = bay.starAudio = bay.crashAudio = Clip(1);
        bay.GameUI = new GameObject("GameUI");
        bay.timeIndicator = Add<Image>("TimeIndicator", bay.GameUI.transform);
        bay.parkingIndicator = Add<Image>("ParkingIndicator", bay.GameUI.transform);
        bay.parkingIndicator.fillAmount = 0;
        bay.requiredText = Add<Text>("RequiredText", bay.GameUI.transform);
        bay.endGamePanel = new GameObject("EndGamePanel");
        Transform panel = bay.endGamePanel.transform;
        bay.header = Add<Text>("Header", panel);
        bay.header.text = "Level Completed";
        bay.bestText = Add<Text>("BestText", panel);
        bay.takenText = Add<Text>("TakenText", panel);
        bay.stars = new[] { Add<Image>("Star1", panel), Add<Image>("Star2", panel), Add<Image>("Star3", panel) };
        bay.happy = Add<Image>("Happy", panel);
        bay.sad = Add<Image>("Sad", panel);
        bay.sad.gameObject.SetActive(false);
        Add<Button>("Next", panel);
        // The panel is filled while still active and switched off only afterwards. Program later
        // finds its Next button by that name.
        bay.endGamePanel.SetActive(false);

        //  The info popup prefab: DestroyAfter on the root, its Text at child 0 of child 0
        GameObject popup = new GameObject("InfoPopup");
        popup.AddComponent<DestroyAfter>().life = 3;
        Add<Text>("Text", Add<RectTransform>("Panel", popup.transform));
        Engine.Prefab(popup);
        // The popup object lives 3 seconds, and InfoGenerator is handed it as the thing it shows.
        Add<InfoGenerator>("InfoGenerator").infoShower = popup;

        // The wheel's centre at (200, 200), and the joystick's at (1100, 200) below, are the
        // points that touch positions are measured from.
        TouchControls touch = Add<TouchControls>("TouchControls", bay.GameUI.transform);
        touch.mySteerWheel = Add<RectTransform>("SteerWheel", bay.GameUI.transform).gameObject.AddComponent<SteerWheel>();
        touch.mySteerWheel.transform.position = new Vector3(200, 200, 0);
        touch.speedNeedle = Add<RectTransform>("SpeedNeedle", bay.GameUI.transform);
        touch.dashboard = Add<Animator>("Dashboard", bay.GameUI.transform);

        if (fireTruck)
        {
            FireTruckNossleControl nozzle = car.gameObject.AddComponent<FireTruckNossleControl>();
            nozzle.nosselBase = Add<Transform>("NosselBase", car.transform);
            nozzle.nossel = Add<Transform>("Nossel", nozzle.nosselBase);
            JoyStick stick = Add<RectTransform>("JoyStick", bay.GameUI.transform).gameObject.AddComponent<JoyStick>();
            stick.transform.position = new Vector3(1100, 200, 0);
            stick.knob = Add<RectTransform>("Knob", stick.transform);
        }

        // The manager drives the lobby's status text and cancel button, and moves the opponent
        // body from the other player's updates.
        if (multiplayer)
        {
            MultiplayerGameManager mp = Add<MultiplayerGameManager>("MultiplayerGameManager");
            mp.lobbyPanel = new GameObject("Lobby");
            mp.lobbyStatus = Add<Text>("Status", mp.lobbyPanel.transform);
            mp.cancelButton = Add<Button>("Cancel", mp.lobbyPanel.transform);
            mp.opponentCar = Add<Renderer>("OpponentCar").transform;
        }

        //  The car rests on the ground
        car.gameObject.SendMessage("OnCollisionEnter", new Collision(ground));
    }
}
