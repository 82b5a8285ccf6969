// The game's scene, built in code as Unity's scene file would hold it: every object and field that
// GameManager and the game's scripts read. Art is left out. The ground is at y = 0.
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public static class Scene
{
    /// <summary>
    /// Make adds every object it creates to this list, in creation order. Build destroys and
    /// empties the list, and Program.Press searches it in this order.
    /// </summary>
    public static List<GameObject> Objects = new List<GameObject>();

    /// <summary>
    /// Destroys the scene built before, if any, and builds a new one. Nothing wakes until the
    /// first frame.
    /// </summary>
    public static GameManager Build()
    {
        foreach (GameObject Old in Objects)
        {
            // Old objects are destroyed and the list cleared, so a rebuilt scene leaves nothing
            // from the last one for Press to find.
            Object.Destroy(Old);
        }
        Objects.Clear();

        // The shown scripts find this object in Awake with GameObject.Find("GameManager"), so it
        // must keep this name and stay active.
        GameObject Manager = Make("GameManager");
        // SoundManager takes this AudioSource in its Awake.
        Manager.AddComponent<AudioSource>();
        GameManager GM = Manager.AddComponent<GameManager>();
        GM.SAVE = Manager.AddComponent<SaveManager>();
        GM.SM = Manager.AddComponent<SoundManager>();
        // SoundManager's public instance fields are its six AudioClips, and each is loaded from
        // "Sounds/" plus the field's own name, so ClickSound comes from Sounds/ClickSound. A new
        // public field there is loaded the same way.
        foreach (System.Reflection.FieldInfo Clip in typeof(SoundManager).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
        {
            Clip.SetValue(GM.SM, Resources.Load("Sounds/" + Clip.Name, typeof(AudioClip)));
        }
        // PopMenu action 20 builds its store link from this value.
        GM.BundleIndentifier = "com.mobilegames.city";
        // SaveManager.LoadGame keeps this amount when no money was ever saved.
        GM.Money = 1000;

        GameObject Player = Make("Player");
        Player.AddComponent<Animator>();
        Player.AddComponent<Rigidbody>();
        Player.AddComponent<ThirdPersonCharacter>();
        Player.AddComponent<ThirdPersonUserControl>();
        PlayerManager PM = Player.AddComponent<PlayerManager>();
        PM.OwnedCar = 1;
        GM.PlayerCharacter = Player;
        GM.PlayerGameObject = Player;

        // Car N costs N * N * 100, so a new player's $1.000 buys car 3 but not car 15. The car at
        // the spawn point turns its right side to the player.
        for (int N = 1; N <= 15; N++)
        {
            // Fields are set by name, so GameManager must declare PlayerCarGO_1 to _15 and
            // CarBuyPrice_1 to _15. Car 3 costs 900 and car 4 costs 1.600.
            typeof(GameManager).GetField("PlayerCarGO_" + N).SetValue(GM, Car("PlayerCarGO_" + N, N));
            typeof(GameManager).GetField("CarBuyPrice_" + N).SetValue(GM, N * N * 100);
        }
        // The spawn point is 0.6 above the ground, the same height as the traffic cars.
        GM.PlayerCarSpawn = Make("PlayerCarSpawn", null, true, 2, 0.6f, 0);
        GM.PlayerCarSpawn.transform.eulerAngles = new Vector3(0, 180, 0);

        GM.TC = Make("TrafficController").AddComponent<TrafficController>();
        GM.TC.AiCars = new GameObject[6];
        for (int N = 0; N < 6; N++)
        {
            // The traffic cars stand at x = 40 and z = 0, 10, … 50. Each holds a hidden drivable
            // car of type 10 to 15, which AdvancedAiCarScript swaps in for it.
            GM.TC.AiCars[N] = Make("TrafficCar_" + (10 + N), null, true, 40, 0.6f, 10 * N);
            GM.TC.AiCars[N].AddComponent<AdvancedAiCarScript>().DrivableCar = Car("DrivableCar_" + (10 + N), 10 + N);
        }

        foreach (string Name in new[] { "WalkingControls", "PauseMenu", "MiniMap", "DrivingControls", "CombatControls", "MissionInfoButton", "MissionsMenu", "WeaponsMenu", "SkillsMenu", "LeveledUp", "RealEstateDoneMenu" })
        {
            // Of these, only WalkingControls, PauseMenu and MiniMap start shown. Each name must be
            // a public GameObject field of GameManager.
            typeof(GameManager).GetField(Name).SetValue(GM, Make(Name, null, Name == "WalkingControls" || Name == "PauseMenu" || Name == "MiniMap"));
        }
        GM.MiniMap.AddComponent<UIMiniMap>();
        // Both buttons are children of PauseMenu, so even the active missions button shows only
        // while the pause menu does.
        GM.PauseMenuButton_MissionInfo = Make("PauseMenuButton_MissionInfo", GM.PauseMenu, false);
        GM.PauseMenuButton_Missions = Make("PauseMenuButton_Missions", GM.PauseMenu);

        GM.ShopMenu = Make("ShopMenu", null, false);
        ShopScript Shop = GM.ShopMenu.AddComponent<ShopScript>();
        // Both tabs start hidden, so Status reports no shop tab until one is opened.
        Shop.Tab1 = Make("Tab1", GM.ShopMenu, false);
        Shop.Tab2 = Make("Tab2", GM.ShopMenu, false);
        GM.RealEstateMenu = Make("RealEstateMenu", null, false);
        GM.REM = GM.RealEstateMenu.AddComponent<RealEstateMenu>();
        GM.REM.Tab1 = Make("Tab1", GM.RealEstateMenu, false);
        GM.REM.Tab2 = Make("Tab2", GM.RealEstateMenu, false);

        GM.MoneyLabel = Make("MoneyLabel").AddComponent<UILabel>();
        GM.GoldBarLabel = Make("GoldBarLabel").AddComponent<UILabel>();
        // The skill labels sit under SkillsMenu and are read by Status only while that menu is
        // active.
        GM.SkillMenuHealthLabel = Make("HealthLabel", GM.SkillsMenu).AddComponent<UILabel>();
        GM.SkillMenuStaminaLabel = Make("StaminaLabel", GM.SkillsMenu).AddComponent<UILabel>();
        GM.SkillMenuAimingLabel = Make("AimingLabel", GM.SkillsMenu).AddComponent<UILabel>();
        GM.SkillMenuSkillPointsLabel = Make("SkillPointsLabel", GM.SkillsMenu).AddComponent<UILabel>();
        GM.SkillMenuLevelLabel = Make("LevelLabel", GM.SkillsMenu).AddComponent<UILabel>();

        GM.EnterExitTexture = Make("EnterExitTexture").AddComponent<UISprite>();
        // The sprite and the button's normal sprite start equal. Status prints the sprite name as
        // the mode's picture.
        GM.EnterExitTexture.spriteName = "getIn";
        GM.EnterExitTexture.gameObject.AddComponent<UIButton>().normalSprite = "getIn";

        // The popup starts hidden. Its children are active but stay hidden until their parent is
        // shown.
        GM.POPM = Make("PopMenu", null, false).AddComponent<PopMenu>();
        GM.POPM.TextLabel = Make("Text", GM.POPM.gameObject).AddComponent<UILabel>();
        GM.POPM.Picture = Make("Picture", GM.POPM.gameObject).AddComponent<UITexture>();
        GM.POPM.Button1Label = Make("Button1", GM.POPM.gameObject).AddComponent<UILabel>();
        GM.POPM.Button2Label = Make("Button2", GM.POPM.gameObject).AddComponent<UILabel>();

        // ArrowIndicator.CheckMission shows the arrow only while GameManager reports a mission.
        GM.AI = Make("ArrowIndicator", null, false).AddComponent<ArrowIndicator>();
        GameObject Weapon = Make("WeaponInformation", null, false);
        Weapon.AddComponent<UISprite>();
        GM.WI = Weapon.AddComponent<WeaponInformation>();
        GM.TUT = Make("Tutorial", null, false).AddComponent<TutorialScript>();
        GM.TUT.TutorialLabel = Make("TutorialText", GM.TUT.gameObject).AddComponent<UILabel>();
        GM.LoadingScreenLoader = Make("LoadingScreenLoader", null, false);
        // The loading screen starts hidden, so AdmobLoadingScreen's Update doesn't run until
        // something shows it.
        GM.ALS = GM.LoadingScreenLoader.AddComponent<AdmobLoadingScreen>();

        GameObject CameraObject = Make("GameCamera");
        CameraObject.AddComponent<Camera>();
        // The camera follows the player's transform and rigidbody. GameCameraScript, added after
        // it, takes this RCCCarCamera in Awake.
        GM.GameCamera = CameraObject.AddComponent<RCCCarCamera>();
        GM.GameCamera.playerCar = Player.transform;
        GM.GameCamera.playerRigid = Player.GetComponent<Rigidbody>();
        GM.GameCamera.FollowPlayer = true;
        CameraObject.AddComponent<GameCameraScript>();
        GM.UICamera = Make("UICamera").AddComponent<Camera>();

        // Three package spawn points and two car delivery spots, each carrying its own tag.
        Make("PackageSpawnPoint", null, true, -50, 0, 20).tag = "PackageSpawnPoint";
        Make("PackageSpawnPoint", null, true, 60, 0, -30).tag = "PackageSpawnPoint";
        Make("PackageSpawnPoint", null, true, 10, 0, 80).tag = "PackageSpawnPoint";
        Make("CarDeliverySpot", null, true, 100, 0, 0).tag = "CarDeliverySpot";
        Make("CarDeliverySpot", null, true, -100, 0, 50).tag = "CarDeliverySpot";

        // Two buildings of each type; the first of each pair has a car spawn position.
        int[] Types = { 1, 1, 3, 3, 4, 4 };
        for (int N = 0; N < Types.Length; N++)
        {
            // The six buildings stand in a row at z = 40, at x = -30, -18, -6, 6, 18 and 30.
            GameObject Building = Make("Building_" + N, null, true, -30 + 12 * N, 0, 40);
            Building.tag = "Building";
            BuildingScript Script = Building.AddComponent<BuildingScript>();
            Script.BuildingType = Types[N];
            // Even-numbered buildings get a car spawn 8 units in front of them, at 0.6 height.
            Script.BuildingCarSpawnPosition = N % 2 == 0 ? Make("CarSpawn", Building, true, 0, 0.6f, -8) : null;
            Script.Inside = Make("Inside", Building, true, 0, 0, 3);
            Script.Gangsters = new GameObject[3];
            for (int G = 0; G < 3; G++)
            {
                // The three gangsters stand at local x -1, 0 and 1, 6 units in, hidden until
                // EnterBuilding runs for a mission.
                Script.Gangsters[G] = Make("Gangster", Building, false, G - 1, 0, 6);
            }
            if (N == 1)
            {
                // The second building, type 1 with no car spawn, is the player's starting
                // CurrentBuilding. PopMenu action 21 exits it.
                PM.CurrentBuilding = Script;
            }
        }

        for (int T = 1; T <= 9; T++)
        {
            // Each impact type 1 to 9 gets ten objects with a ParticleSystem, stored in
            // ImpactArray_1 to _9.
            GameObject[] Impacts = new GameObject[10];
            for (int N = 0; N < 10; N++)
            {
                Impacts[N] = Make("Impact_" + T);
                Impacts[N].AddComponent<ParticleSystem>();
            }
            typeof(GameManager).GetField("ImpactArray_" + T).SetValue(GM, Impacts);
        }

        // There are four hidden labels, each with its own hidden dollar icon, and Status lists the
        // ones that are active.
        GM.PooledLabelArray = new GameObject[4];
        for (int N = 0; N < 4; N++)
        {
            GM.PooledLabelArray[N] = Make("PooledLabel", null, false);
            GM.PooledLabelArray[N].AddComponent<UILabel>();
            GM.PooledLabelArray[N].AddComponent<PooledLabelScript>().DollarsIcon = Make("DollarsIcon", GM.PooledLabelArray[N], false);
        }

        return GM;
    }

    /// <summary>
    /// A drivable car of type N, hidden, with its route points about 2 units around it, its door
    /// and its two models.
    /// </summary>
    static GameObject Car(string Name, int Type)
    {
        // The car, its controller and its camera config start off, and
        // PlayerCar.SwitchToDrivingMode(true) turns them on.
        GameObject GO = Make(Name, null, false);
        PlayerCar Car = GO.AddComponent<PlayerCar>();
        GO.AddComponent<RCCCarControllerV2>().enabled = false;
        GO.AddComponent<RCCCarCameraConfig>().enabled = false;
        GO.AddComponent<Rigidbody>();
        Car.CarType = Type;
        // The reward is ten times the type: 30 for car 3, 150 for traffic car 15.
        Car.CarReward = 10 * Type;

        Car.Waypoints = Make("Waypoints", GO);
        string[] Names = { "CWP_1", "CWP_2A", "CWP_2B", "CWP_3A", "CWP_3B", "CWP_4" };
        // The points mirror around the car. The two ends sit at x ±1.8, and the A and B pairs sit
        // at x ±1.2 and z ±1.6. At y -0.6 under a car placed 0.6 up, they lie on the ground.
        float[] X = { -1.8f, -1.2f, -1.2f, 1.2f, 1.2f, 1.8f };
        float[] Z = { 0, 1.6f, -1.6f, 1.6f, -1.6f, 0 };
        Car.CWP = new GameObject[6];
        for (int N = 0; N < 6; N++)
        {
            Car.CWP[N] = Make(Names[N], Car.Waypoints, true, X[N], -0.6f, Z[N]);
        }

        Car.CarDoor = Make("CarDoor", GO, true, -0.9f, 0, 0.5f);
        Car.CarDoor.AddComponent<OpenCarDoor>();
        Car.MergedModel = Make("MergedModel", GO);
        // Only the merged model shows at first.
        Car.SeparateModel = Make("SeparateModel", GO, false);
        return GO;
    }

    static GameObject Make(string Name, GameObject Parent = null, bool Active = true, float X = 0, float Y = 0, float Z = 0)
    {
        GameObject GO = new GameObject(Name);
        // The parent is set before localPosition, so X, Y and Z are relative to the parent. With
        // no parent they are world coordinates.
        GO.transform.parent = Parent == null ? null : Parent.transform;
        GO.transform.localPosition = new Vector3(X, Y, Z);
        // Visibility is set last, after parent and position.
        GO.SetActive(Active);
        Objects.Add(GO);
        return GO;
    }
}
