/*
 * Runs the game loop for an open-world player who walks, drives cars and takes missions, and keeps
 * the shared state that the menus, missions and vehicles all read and change. Start loads the
 * save, finds tagged spawn points, delivery spots and buildings, and places the owned car. Button
 * handlers open menus and start missions. Accepting a mission sets HasMission and
 * CurrentMissionType, and a matching FinishMission or failure handler clears them. Entering and
 * leaving a car runs as timed coroutines that swap controls, camera mode and minimap target.
 * Money, experience and skill changes are saved through SAVE right after they are applied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Characters.ThirdPerson;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Starts true. The menu toggles below test it to decide between opening and closing, and
    /// Update's Escape handling relies on the Show* methods having set it false before PauseGame
    /// flips it back.
    /// </summary>
    public bool Paused = true;

    public SaveManager SAVE;
    public SoundManager SM;
    public TutorialScript TUT;
    public AdmobLoadingScreen ALS;
    public string AdmobAdCode;
    public string HouseAdsCode;
    public string SuperSonicCode;
    public string BundleIndentifier;

    public GameObject PlayerCharacter;
    public GameObject PlayerCar;
    public GameObject PlayerGameObject;
    public GameObject LoadingScreenLoader;

    public GameObject WalkingControls;
	public GameObject DrivingControls;
    public GameObject CombatControls;
    public GameObject MissionInfoButton;
    public GameObject MiniMap;

    public GameObject PauseMenu;
    public GameObject MissionsMenu;
    public GameObject ShopMenu;
    public GameObject WeaponsMenu;
    public GameObject SkillsMenu;
    public GameObject RealEstateMenu;
    public GameObject PauseMenuButton_MissionInfo;
    public GameObject PauseMenuButton_Missions;
    public GameObject LeveledUp;
    public GameObject RealEstateDoneMenu;

	public GameObject PlayerCarGO_1;
	public GameObject PlayerCarGO_2;
	public GameObject PlayerCarGO_3;
	public GameObject PlayerCarGO_4;
	public GameObject PlayerCarGO_5;
    public GameObject PlayerCarGO_6;
    public GameObject PlayerCarGO_7;
    public GameObject PlayerCarGO_8;
    public GameObject PlayerCarGO_9;
    public GameObject PlayerCarGO_10;
    public GameObject PlayerCarGO_11;
    public GameObject PlayerCarGO_12;
    public GameObject PlayerCarGO_13;
    public GameObject PlayerCarGO_14;
    public GameObject PlayerCarGO_15;

    public GameObject PlayerCarSpawn;

    public Camera UICamera;
	/// <summary>
	/// The same camera object carries both this component and a GameCameraScript. SetCamera enables
	/// only one of the two at a time: the car camera while driving, the script while on foot.
	/// </summary>
	public RCCCarCamera GameCamera;

    public TrafficController TC;
    public PopMenu POPM;
    public WeaponInformation WI;
    public ArrowIndicator AI;
    public RealEstateMenu REM;

	public bool HasMission;
    public bool CombatMode;
    public bool IsInsideBuilding;
    public bool CarParkedInPlace;
    public bool HasPackage;
    public bool IsDrivingMissionCar;
    public bool Tutorial;

    public int Money;
    public int GoldBars;

    /// <summary>
    /// Set only by the AcceptMission_* methods, and reset to 0 by FinishMission and the failure
    /// handlers. The enter, exit and quit logic branches on it.
    /// </summary>
    public int CurrentMissionType;
    /*
		1 = Steal car
        2 = Package pickup
        3 = Take over gangster base
	*/
    public int CarTypeToSteal;
    public int GangstersToKill;

    /// <summary>
    /// Read by name through reflection in BuyCar, as "CarBuyPrice_" plus the car ID, so these field
    /// names must keep this exact pattern.
    /// </summary>
    public int CarBuyPrice_1;
    public int CarBuyPrice_2;
    public int CarBuyPrice_3;
    public int CarBuyPrice_4;
    public int CarBuyPrice_5;
    public int CarBuyPrice_6;
    public int CarBuyPrice_7;
    public int CarBuyPrice_8;
    public int CarBuyPrice_9;
    public int CarBuyPrice_10;
    public int CarBuyPrice_11;
    public int CarBuyPrice_12;
    public int CarBuyPrice_13;
    public int CarBuyPrice_14;
    public int CarBuyPrice_15;

    public UILabel MoneyLabel;
    public UILabel GoldBarLabel;
    public UILabel SkillMenuHealthLabel;
    public UILabel SkillMenuStaminaLabel;
    public UILabel SkillMenuAimingLabel;
    public UILabel SkillMenuSkillPointsLabel;
    public UILabel SkillMenuLevelLabel;

    public UISprite EnterExitTexture;

    /// <summary>
    /// Both are taken from PlayerCharacter in Start. They drive the on-foot animator and the list
    /// of waypoints the player walks to a car door.
    /// </summary>
    ThirdPersonCharacter TPC;
    ThirdPersonUserControl TPU;

    [HideInInspector]
    public PlayerManager PM;

    [HideInInspector]
    public GameObject TargetPackage;
    
    [HideInInspector]
    public GameObject PackageDeliverySpot;
    [HideInInspector]
    public GameObject CarDeliverySpot;
    [HideInInspector]
    public GameObject[] CarDeliverySpotArray;
    [HideInInspector]
    public GameObject[] PackageSpawnArray;
    [HideInInspector]
    public GameObject[] BuildingArray;

    [HideInInspector]
    public bool PistolUnlocked = true;
    [HideInInspector]
    public bool Weapon_1_Unlocked = true;
    [HideInInspector]
    public bool Weapon_2_Unlocked;
    [HideInInspector]
    public bool Weapon_3_Unlocked;
    [HideInInspector]
    public bool Weapon_4_Unlocked;
    [HideInInspector]
    public bool Weapon_5_Unlocked;
    [HideInInspector]
    public bool Weapon_6_Unlocked;
    [HideInInspector]
    public bool Weapon_7_Unlocked;
    [HideInInspector]
    public bool Weapon_8_Unlocked;
    [HideInInspector]
    public bool Weapon_9_Unlocked;
    [HideInInspector]
    public bool Weapon_10_Unlocked;
    [HideInInspector]
    public bool Weapon_11_Unlocked;
    [HideInInspector]
    public bool Weapon_12_Unlocked;
    public bool BuildingTakeOver;

    /// <summary>
    /// One pool per impact type, picked by name through reflection in SpawnPooledImpactEffect. Each
    /// array needs at least 10 entries, because the index runs from 0 to 9.
    /// </summary>
    public GameObject[] ImpactArray_1;
    public GameObject[] ImpactArray_2;
    public GameObject[] ImpactArray_3;
    public GameObject[] ImpactArray_4;
    public GameObject[] ImpactArray_5;
    public GameObject[] ImpactArray_6;
    public GameObject[] ImpactArray_7;
    public GameObject[] ImpactArray_8;
    public GameObject[] ImpactArray_9;
    /// <summary>
    /// Starting at 100 makes the first SpawnPooledImpactEffect call wrap the index to 0, so the
    /// pools begin at their first slot.
    /// </summary>
    private int ImpactUsed_1 = 100;
    private int ImpactUsed_2 = 100;
    private int ImpactUsed_3 = 100;
    private int ImpactUsed_4 = 100;
    private int ImpactUsed_5 = 100;
    private int ImpactUsed_6 = 100;
    private int ImpactUsed_7 = 100;
    private int ImpactUsed_8 = 100;
    private int ImpactUsed_9 = 100;
    public GameObject[] PooledLabelArray;
    /// <summary>
    /// Round-robin index into PooledLabelArray. It starts above 3, so the first call wraps it to 0.
    /// </summary>
    private int PooledLabelUsed = 100;
    /// <summary>
    /// Copied from the CarReward of the car the player last left through ExitVehicle. FinishMission
    /// pays it for a car mission.
    /// </summary>
    private int MissionCarReward;
    /// <summary>
    /// Seconds spent with no mission outside the tutorial. Update shows a reminder when it passes
    /// 300 and then resets it. Accepting a mission also resets it.
    /// </summary>
    private float CheckLastMissionTime;

    string StealCarMissionInfo = "Steal this type of car and deliver it to me, once i have it you will be rewarded!";
    string PackageMissionInfo = "Hello\n\nSomeone stole my package, I need you to get it back and deliver it for me.\nOnce you have delivered the package I will reward you.";
    string ShootoutMissionInfo = "We have found a gangster hideout from another family, Can you take care of it?";

    /// <summary>
    /// Turns the loading screen on in Awake, so it is visible before any Start method, including
    /// the save load below, runs.
    /// </summary>
    private void Awake()
    {
        LoadingScreenLoader.SetActive(true);
    }

    /// <summary>
    /// Setup order matters here. The tutorial check must run before SAVE.LoadGame, because it looks
    /// for a saved "Money" key to spot a first run. The player variables are applied only after the
    /// load.
    /// </summary>
    void Start()
    {
        transform.name = "GameManager";

        TPC = PlayerCharacter.GetComponent<ThirdPersonCharacter>();
        TPU = PlayerCharacter.GetComponent<ThirdPersonUserControl>();

        PM = PlayerCharacter.GetComponent<PlayerManager>();
        REM = RealEstateMenu.GetComponent<RealEstateMenu>();

		// When no "Money" preference exists, the game counts this as a first launch and starts the
		// tutorial.
		if (!PlayerPrefs.HasKey("Money"))
        {
            Debug.Log("Starting tutorial!");
			Tutorial = true;
            TUT.gameObject.SetActive(true);

			TUT.StartTutorial();
		}

        SAVE.LoadGame();
        PM.SetPlayerVars();

        WalkingControls.SetActive(true);
		DrivingControls.SetActive(false);
        CombatControls.SetActive(false);
        MissionInfoButton.SetActive(false);

        SetCamera(1);

        // FindGameObjectsWithTag returns only active objects. That is why these arrays are
        // gathered first and the objects deactivated afterwards. Running it again later would miss
        // the hidden spots.
        PackageSpawnArray = GameObject.FindGameObjectsWithTag("PackageSpawnPoint");
        CarDeliverySpotArray = GameObject.FindGameObjectsWithTag("CarDeliverySpot");
        BuildingArray = GameObject.FindGameObjectsWithTag("Building");

        int z = 0;
        for (z = 0; z < PackageSpawnArray.Length; z++)
        {
            if (PackageSpawnArray[z].activeSelf == true)
            {
                PackageSpawnArray[z].SetActive(false);
            }
        }

        for (z = 0; z < CarDeliverySpotArray.Length; z++)
        {
            if (CarDeliverySpotArray[z].activeSelf == true)
            {
                CarDeliverySpotArray[z].SetActive(false);
            }
        }

        UpdateMoneyLabel();

        MiniMap.GetComponent<UIMiniMap>().target = PlayerCharacter.transform;

        // Maps the saved OwnedCar value from 1 to 15 onto the matching car object. Any other value
        // leaves PlayerCar as it was assigned in the inspector.
        if (PM.OwnedCar == 1)
        {
            PlayerCar = PlayerCarGO_1;
        }

        if (PM.OwnedCar == 2)
        {
            PlayerCar = PlayerCarGO_2;
        }

        if (PM.OwnedCar == 3)
        {
            PlayerCar = PlayerCarGO_3;
        }

        if (PM.OwnedCar == 4)
        {
            PlayerCar = PlayerCarGO_4;
        }

        if (PM.OwnedCar == 5)
        {
            PlayerCar = PlayerCarGO_5;
        }

        if (PM.OwnedCar == 6)
        {
            PlayerCar = PlayerCarGO_6;
        }

        if (PM.OwnedCar == 7)
        {
            PlayerCar = PlayerCarGO_7;
        }

        if (PM.OwnedCar == 8)
        {
            PlayerCar = PlayerCarGO_8;
        }

        if (PM.OwnedCar == 9)
        {
            PlayerCar = PlayerCarGO_9;
        }

        if (PM.OwnedCar == 10)
        {
            PlayerCar = PlayerCarGO_10;
        }

        if (PM.OwnedCar == 11)
        {
            PlayerCar = PlayerCarGO_11;
        }

        if (PM.OwnedCar == 12)
        {
            PlayerCar = PlayerCarGO_12;
        }

        if (PM.OwnedCar == 13)
        {
            PlayerCar = PlayerCarGO_13;
        }

        if (PM.OwnedCar == 14)
        {
            PlayerCar = PlayerCarGO_14;
        }

        if (PM.OwnedCar == 15)
        {
            PlayerCar = PlayerCarGO_15;
        }

        // Moves the chosen car to the spawn marker's position and rotation before activating it.
        PlayerCar.transform.position = PlayerCarSpawn.transform.position;
        PlayerCar.transform.eulerAngles = PlayerCarSpawn.transform.eulerAngles;

        PlayerCar.SetActive(true);
    }

    void Update()
    {
        // When a popup is open, Escape closes only that popup. Otherwise, if a submenu is open,
        // its Show* toggle closes it and sets Paused to false, and PauseGame then reopens the
        // pause menu. With no submenu open, PauseGame just toggles the pause state.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (POPM.PopOpen)
            {
                POPM.CloseMenu();
            }
            else
            {
                if (MissionsMenu.activeSelf == true)
                {
                    ShowMissionsMenu();
                    PauseGame();
                }
                else if (ShopMenu.GetComponent<ShopScript>().Tab1.activeInHierarchy == true)
                {
                    ShowShopMenuTab_1();
                    PauseGame();
                }
                else if (ShopMenu.GetComponent<ShopScript>().Tab2.activeInHierarchy == true)
                {
                    ShowShopMenuTab_2();
                    PauseGame();
                }
                else if (RealEstateMenu.activeSelf == true)
                {
                    ShowRealEstateMenu();
                    PauseGame();
                }
                else if (SkillsMenu.activeSelf == true)
                {
                    ShowSkillsMenu();
                    PauseGame();
                }
                else
                {
                    PauseGame();
                }
            }
        }

        // Nags about missions every 300 seconds of play without one. With 30 frames per second
        // that is about 9000 frames.
        if (!HasMission && !Tutorial)
        {
            CheckLastMissionTime = CheckLastMissionTime + Time.deltaTime;
            if (CheckLastMissionTime > 300)
            {
                CheckLastMissionTime = 0;
                POPM.NewPopMenu(4, true, 0, "Try doing missions.\nYou will make good money!", null, false, "", "");
            }
        }

        // These flags are set by the enter and exit coroutines. They slide the character 0.01
        // units per frame while the door animation plays. Going up is clamped to PlayerMoveMaxY,
        // the height recorded before the character was dropped.
        if (PlayerMoveDown)
        {
            PlayerCharacter.transform.Translate(-Vector3.up * 0.01f);
        }
        if (PlayerMoveUp)
        {
            PlayerCharacter.transform.Translate(Vector3.up * 0.01f);
            if (PlayerCharacter.transform.position.y > PlayerMoveMaxY)
            {
                PlayerCharacter.transform.position = new Vector3(PlayerCharacter.transform.position.x, PlayerMoveMaxY, PlayerCharacter.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Groups digits with dots by string length, for amounts of 4 to 9 digits. Examples: 1234
    /// becomes "1.234", 12345 becomes "12.345", and 1234567 gets a dot at index 1 to give
    /// "1.234567", then a dot at index 5 to give "1.234.567". Shorter amounts are shown unchanged.
    /// </summary>
    public void UpdateMoneyLabel()
    {
        string moneyText = Money.ToString();

        if (moneyText.Length == 4)
        { moneyText = moneyText.Insert(1, "."); }

        else if (moneyText.Length == 5)
        { moneyText = moneyText.Insert(2, "."); }

        else if (moneyText.Length == 6)
        { moneyText = moneyText.Insert(3, "."); }

        else if (moneyText.Length == 7)
        { moneyText = moneyText.Insert(1, "."); moneyText = moneyText.Insert(5, "."); }

        else if (moneyText.Length == 8)
        { moneyText = moneyText.Insert(2, "."); moneyText = moneyText.Insert(6, "."); }

        else if (moneyText.Length == 9)
        { moneyText = moneyText.Insert(3, "."); moneyText = moneyText.Insert(7, "."); }

		MoneyLabel.text = moneyText;
        GoldBarLabel.text = GoldBars.ToString();
	}

    /// <summary>
    /// Mode 1 is the on-foot setup. It also resets the animations and hands control to
    /// GameCameraScript. Mode 2 is the driving setup and enables the car camera. Modes 3 and 4 use
    /// a close distance of 3 with a 1.5 height offset, and differ only in which camera component is
    /// enabled. Any other value changes nothing.
    /// </summary>
    public void SetCamera(int Mode)
    {
        if (Mode == 1)
        {
            GameCamera.distance = 5;
            GameCamera.height = 2.5f;
            GameCamera.heightOffset = 1;
            SetAnimations();
            GameCamera.enabled = false;
            GameCamera.GetComponent<GameCameraScript>().enabled = true;
        }

        if (Mode == 2)
        {
            GameCamera.distance = 7;
            GameCamera.height = 2.5f;
            GameCamera.heightOffset = 0;
            GameCamera.enabled = true;
            GameCamera.GetComponent<GameCameraScript>().enabled = false;
        }

        if (Mode == 3)
        {
            GameCamera.distance = 3;
            GameCamera.height = 2.5f;
            GameCamera.heightOffset = 1.5f;
            GameCamera.enabled = false;
            GameCamera.GetComponent<GameCameraScript>().enabled = true;
        }
        if (Mode == 4)
        {
            GameCamera.distance = 3;
            GameCamera.height = 2.5f;
            GameCamera.heightOffset = 1.5f;
            GameCamera.enabled = true;
            GameCamera.GetComponent<GameCameraScript>().enabled = false;
        }
    }

	/// <summary>
	/// Clears every animator flag through PM and then sets idle, so the character is not left in a
	/// walk or car-entry pose.
	/// </summary>
	public void SetAnimations()
	{
		PM.TurnOffAllAnimations ();
		PM.SetIdle ();
    }

    /// <summary>
    /// During the tutorial, this button does nothing before step 6. No action starts while an enter
    /// or exit animation is playing or the player is already walking waypoints.
    /// </summary>
    public void EnterExitVehicle()
    {
        SM.PlayClick();

        if (Tutorial && TUT.AtTutorialStep < 6)
        {
            return;
        }

        if (!PM.PlayingEnterExitCarAnimation && !TPU.WalkingWaypoints)
        {
            // On foot, the candidates are checked in a fixed order: first the owned car, if it is
            // within 3 units. Then the nearest car in PM.PlayerCars within 2 units. Last, the
            // nearest traffic car within 3 units, which is swapped for a drivable copy before the
            // player walks to it.
            if (PM.PlayerMovementMode == 1)
            {
                if (Vector3.Distance(PlayerCar.transform.position, PlayerCharacter.transform.position) <= 3)
                {
                    SetPlayerWaypoints(PlayerCar);
                }
                else
                {
                    GameObject GO = GetClosestObject(null, PM.PlayerCars);
                    if(GO != null)
                    {
                        SetPlayerWaypoints(GO);
                    }
                    else
                    {
                        GO = GetClosestObject(TC.AiCars);
                        if (GO != null)
                        {
                            GO.GetComponent<AdvancedAiCarScript>().ReplaceWithDrivableCar();
                            SetPlayerWaypoints(GO.GetComponent<AdvancedAiCarScript>().ReplacedCar);
                        }
                    }
                }
            }
            else if (PM.PlayerMovementMode == 2)
            {
                // The player can get out only when the car is almost stopped, below a speed of
                // 0.2. The controller is disabled first so the car stops taking input during the
                // exit animation.
                if (PlayerGameObject.GetComponent<RCCCarControllerV2>().speed < 0.2)
                {
                    PlayerGameObject.GetComponent<RCCCarControllerV2>().enabled = false;
                    StartCoroutine(ExitVehicle());
                }
            }
        }
    }

    /// <summary>
    /// Picks the car's door waypoint nearest the player, within 3 units, and reads its name suffix
    /// to decide what to queue. A point ending in "1", or the player standing within 1 unit of
    /// CWP_1, starts entering at once. Otherwise the chain of CWP points on that side is queued,
    /// always starting with CWP_1. The waypoint objects must follow the "CWP_1", "CWP_2A/2B",
    /// "CWP_3A/3B" naming scheme, or Find returns null.
    /// </summary>
    public void SetPlayerWaypoints(GameObject GO)
    {
        bool PlayerCloseToCar = false;
        GameObject POI = GO.GetComponent<PlayerCar>().Waypoints;
        GameObject ClosestCWP = GetClosestObject(GO.GetComponent<PlayerCar>().CWP);

        if (ClosestCWP.name.Substring(ClosestCWP.name.Length - 1, 1) == "1" || Vector3.Distance(POI.transform.Find("CWP_1").position, PlayerCharacter.transform.position) < 1)
        {
            PlayerCloseToCar = true;
            PM.TurnOffAllAnimations();
            TPC.m_Animator.SetBool("Idle", true);
            StartCoroutine(EnterVehicle(GO));
        }
        else if (ClosestCWP.name.Substring(ClosestCWP.name.Length - 2, 2) == "2A")
        {
            TPU.PlayerWaypoints.Add(POI.transform.Find("CWP_1").gameObject);
            TPU.PlayerWaypoints.Add(POI.transform.Find("CWP_2A").gameObject);
        }
        else if (ClosestCWP.name.Substring(ClosestCWP.name.Length - 2, 2) == "2B")
        {
            TPU.PlayerWaypoints.Add(POI.transform.Find("CWP_1").gameObject);
            TPU.PlayerWaypoints.Add(POI.transform.Find("CWP_2B").gameObject);
        }
        else if (ClosestCWP.name.Substring(ClosestCWP.name.Length - 2, 2) == "3A")
        {
            TPU.PlayerWaypoints.Add(POI.transform.Find("CWP_1").gameObject);
            TPU.PlayerWaypoints.Add(POI.transform.Find("CWP_2A").gameObject);
            TPU.PlayerWaypoints.Add(POI.transform.Find("CWP_3A").gameObject);
        }
        else if (ClosestCWP.name.Substring(ClosestCWP.name.Length - 2, 2) == "3B")
        {
            TPU.PlayerWaypoints.Add(POI.transform.Find("CWP_1").gameObject);
            TPU.PlayerWaypoints.Add(POI.transform.Find("CWP_2B").gameObject);
            TPU.PlayerWaypoints.Add(POI.transform.Find("CWP_3B").gameObject);
        }
        else if (ClosestCWP.name.Substring(ClosestCWP.name.Length - 1, 1) == "4")
        {
            float DistanceSideA = Vector3.Distance(POI.transform.Find("CWP_3A").position, PlayerCharacter.transform.position);
            float DistanceSideB = Vector3.Distance(POI.transform.Find("CWP_3B").position, PlayerCharacter.transform.position);
            if (DistanceSideB < DistanceSideA)
            {
                TPU.PlayerWaypoints.Add(POI.transform.Find("CWP_1").gameObject);
                TPU.PlayerWaypoints.Add(POI.transform.Find("CWP_2B").gameObject);
                TPU.PlayerWaypoints.Add(POI.transform.Find("CWP_3B").gameObject);
            }
            else
            {
                TPU.PlayerWaypoints.Add(POI.transform.Find("CWP_1").gameObject);
                TPU.PlayerWaypoints.Add(POI.transform.Find("CWP_2A").gameObject);
                TPU.PlayerWaypoints.Add(POI.transform.Find("CWP_3A").gameObject);
            }
            TPU.PlayerWaypoints.Add(ClosestCWP);
        }

        // Any queued path switches the player into waypoint walking with the walk animation.
        // EnterExitVehicle refuses new requests while WalkingWaypoints is true.
        if (!PlayerCloseToCar)
        {
            TPU.WalkingWaypoints = true;
            PM.TurnOffAllAnimations();
            TPC.m_Animator.SetBool("Walk", true);
        }
    }

    public void StartMission_StealCar()
    {
        SM.PlayClick();

        if (Tutorial)
        {
            return;
        }

        MissionsMenu.SetActive(false);
        // The integer overload of Random.Range excludes its upper bound, so the car type is 10 to
        // 15. It also picks the render texture "Car_<type>_Render" that is shown in the offer.
        CarTypeToSteal = UnityEngine.Random.Range(10, 16);
        POPM.NewPopMenu(1, false, 1, StealCarMissionInfo, (Texture2D)Instantiate(Resources.Load("Cars/Renders/Car_" + CarTypeToSteal + "_Render", typeof(Texture2D))), false, "", "");
    }

    public void StartMission_Package()
    {
        SM.PlayClick();

        if (Tutorial)
        {
            return;
        }

        MissionsMenu.SetActive(false);
        POPM.NewPopMenu(2, false, 2, PackageMissionInfo, null, false, "", "");
    }

    public void StartMission_Shootout()
    {
        SM.PlayClick();

        if (Tutorial)
        {
            return;
        }

        MissionsMenu.SetActive(false);
        if (BuildingTakeOver)
        {
            POPM.NewPopMenu(2, false, 3, "This building is guarded by an enemy family.\nDo you want to attack and take over this building?", null, false, "", "");
        }
        else
        {
            POPM.NewPopMenu(2, false, 3, ShootoutMissionInfo, null, false, "", "");   
        }
    }

    /// <summary>
    /// Runs after the player accepts the car offer. It only marks the mission active. The delivery
    /// spot is chosen later in EnterVehicle, once the player sits in a car of the requested type.
    /// </summary>
    public void AcceptMission_StealCar()
    {
        ShowAdvertisement();

        Analytics.gua.sendEventHit("Missions", "Car Robbery", "Start", 0);
        HasMission = true;
        CheckLastMissionTime = 0;
        CurrentMissionType = 1;
        AI.CheckMission();
        MissionInfoButton.SetActive(true);
        MiniMap.SetActive(true);
    }

    public void AcceptMission_Package()
    {
        ShowAdvertisement();

        Analytics.gua.sendEventHit("Missions", "PackageDelivery", "Start", 0);
        HasMission = true;
        CheckLastMissionTime = 0;
        CurrentMissionType = 2;

        // The spawn index covers every tagged spawn point, from 0 to Length minus 1. One of 12
        // package prefabs, numbered 1 to 12, is placed 1 unit above that point.
        int RandomSpawn = UnityEngine.Random.Range(0, PackageSpawnArray.Length);
        GameObject CurrentPackage = (GameObject)Instantiate(Resources.Load("MissionItems/Packages/Package_" + UnityEngine.Random.Range(1, 13), typeof(GameObject)));
        CurrentPackage.transform.position = PackageSpawnArray[RandomSpawn].transform.position;
        CurrentPackage.transform.Translate(Vector3.up);

        // The spawn point picked for the package is also the object activated as
        // PackageDeliverySpot. PackageMissionFailed and FinishMission deactivate it again.
        PackageDeliverySpot = PackageSpawnArray[RandomSpawn];
        PackageDeliverySpot.SetActive(true);
        TargetPackage = CurrentPackage;

        AI.CheckMission();
        MissionInfoButton.SetActive(true);
        MiniMap.SetActive(true);
    }

    public void AcceptMission_Shootout()
    {
        ShowAdvertisement();

        Analytics.gua.sendEventHit("Missions", "Shootout", "Start", 0);
        // A shootout takes place on foot, so a driving player is pulled out at once, without the
        // exit animation.
        if (PM.PlayerMovementMode == 2)
        {
            ExitCarNOW();
        }

        CheckLastMissionTime = 0;
        HasMission = true;
        IsInsideBuilding = true;
        CurrentMissionType = 3;
        // Health is reset from the health skill: 95 plus 5 per point. With Player_Health at 3,
        // that gives 110.
        PM.PlayerHealth = 95 + (PM.Player_Health * 5);

        // With BuildingTakeOver set, PM.CurrentBuilding must already point at the target building.
        // Otherwise one of three building categories is chosen at random, then a random building
        // in it. Each category needs at least one tagged building of its type.
        if (!BuildingTakeOver)
        {
            int RandomBuilding = 0;
            List<GameObject> SmallAmount = new List<GameObject>();
            List<GameObject> LargeAmount = new List<GameObject>();
            List<GameObject> MediumAmount = new List<GameObject>();

            // A value from 1 to 3 selects the category: 1 maps to BuildingType 1, 2 to type 3 and
            // 3 to type 4. Buildings of any other type are never chosen.
            int BarOrCasino = UnityEngine.Random.Range(1, 4);

            for (int z = 0; z < BuildingArray.Length; z++)
            {
                if (BuildingArray[z].GetComponent<BuildingScript>().BuildingType == 1)
                {
                    MediumAmount.Add(BuildingArray[z]);
                }

                if (BuildingArray[z].GetComponent<BuildingScript>().BuildingType == 3)
                {
                    SmallAmount.Add(BuildingArray[z]);
                }

                if (BuildingArray[z].GetComponent<BuildingScript>().BuildingType == 4)
                {
                    LargeAmount.Add(BuildingArray[z]);
                }
            }

            if (BarOrCasino == 1)
            {
                RandomBuilding = UnityEngine.Random.Range(0, MediumAmount.Count);
                PM.CurrentBuilding = MediumAmount[RandomBuilding].GetComponent<BuildingScript>();
            }

            if (BarOrCasino == 2)
            {
                RandomBuilding = UnityEngine.Random.Range(0, SmallAmount.Count);
                PM.CurrentBuilding = SmallAmount[RandomBuilding].GetComponent<BuildingScript>();
            }

            if (BarOrCasino == 3)
            {
                RandomBuilding = UnityEngine.Random.Range(0, LargeAmount.Count);
                PM.CurrentBuilding = LargeAmount[RandomBuilding].GetComponent<BuildingScript>();
            }

            Debug.Log("Building Type: " + BarOrCasino + " | Random building ID; " + RandomBuilding);
        }

        PM.CurrentBuilding.EnterBuilding(true);

        MissionInfoButton.SetActive(true);
        EnterExitTexture.gameObject.SetActive(false);

        // Re-equips the current weapon after entering, since the failure and finish handlers
        // switch to weapon 0.
        PM.SwitchWeapon(PM.EquippedWeapon);
    }

    /// <summary>
    /// Clears the car mission flags and hides the delivery spot if one was chosen. That null check
    /// is needed because the spot is set only after the player enters the requested car.
    /// </summary>
    public void StealCarMissionFailed()
    {
        Analytics.gua.sendEventHit("Missions", "Car Robbery", "Failed", 0);
        HasMission = false;
        IsInsideBuilding = false;
        CurrentMissionType = 0;
        if (CarDeliverySpot != null)
        {
            CarDeliverySpot.SetActive(false);
        }
        AI.CheckMission();
        MissionInfoButton.SetActive(false);
        PM.CanEnterExitBuilding = false;
    }

    public void PackageMissionFailed()
    {
        Analytics.gua.sendEventHit("Missions", "PackageDelivery", "Failed", 0);
        HasMission = false;
        IsInsideBuilding = false;
        HasPackage = false;
        CurrentMissionType = 0;
        // TargetPackage and PackageDeliverySpot are both set in AcceptMission_Package, which must
        // have run first.
        PackageDeliverySpot.SetActive(false);
        AI.CheckMission();
        MissionInfoButton.SetActive(false);
        PM.CanEnterExitBuilding = false;
        Destroy(TargetPackage);
    }

    public void ShootOutFailed()
    {
        Analytics.gua.sendEventHit("Missions", "Shootout", "Failed", 0);
        IsInsideBuilding = false;
        PM.CanEnterExitBuilding = false;
        HasMission = false;
        PM.LockOnTarget = false;
        CurrentMissionType = 0;
        AI.CheckMission();
        MissionInfoButton.SetActive(false);
        PM.SwitchWeapon(0);
        PM.CurrentBuilding.ExitBuilding();
    }

    /// <summary>
    /// Each completed mission adds one to the saved "AskForRating" counter, and AskForRating resets
    /// it after prompting at 7. The payout branch follows CurrentMissionType, and the shared reset
    /// below clears the mission state for every type.
    /// </summary>
    public void FinishMission()
    {
        ShowAdvertisement();
        PlayerPrefs.SetInt("AskForRating", PlayerPrefs.GetInt("AskForRating") + 1);
        AskForRating();

        SM.PlayEarnedMoney();

        if (CurrentMissionType == 1)
        {
            Analytics.gua.sendEventHit("Missions", "Car Robbery", "Finish", 20);
            if (CarDeliverySpot != null)
            {
                CarDeliverySpot.SetActive(false);
            }
            // The car reward comes from the last car the player exited, copied in ExitVehicle. It
            // is paid once as money and once as experience. Example: a reward of 40 adds $40 and
            // 40 XP.
            POPM.NewPopMenu(2, true, 22, "Nice car!\nHere is your payment!\nReward: $" + MissionCarReward, null, false, "Continue", "Watch video");
            PM.Player_Experience = PM.Player_Experience + MissionCarReward;
            SpawnPooledTextLabel(PlayerGameObject.transform.position, "+" + MissionCarReward + "XP", false, false);
            Money = Money + MissionCarReward;
            // "DoubleReward" stores the amount just paid, presumably for the popup's "Watch video"
            // option to use later.
            PlayerPrefs.SetInt("DoubleReward", MissionCarReward);
            SAVE.SaveGame(false);
            UpdateMoneyLabel();
        }

        if (CurrentMissionType == 2)
        {
            Analytics.gua.sendEventHit("Missions", "PackageDelivery", "Finish", 20);
            PackageDeliverySpot.SetActive(false);
            HasPackage = false;

            // Random.Range(0, 5) returns 0 to 4, so the gold bar bonus comes on about 1 in 5
            // deliveries.
            if (UnityEngine.Random.Range(0, 5) == 1)
            {
                GoldBars++;
                POPM.NewPopMenu(2, true, 22, "Good job!\nHere is your reward, we added a nice bonus to it!\nReward: $15 + 1 Goldbar", null, false, "Continue", "Watch video");
            }
            else
            {
                POPM.NewPopMenu(2, true, 22, "Good job!\nHere is the money i promised you!\nReward: $15", null, false, "Continue", "Watch video");
            }
            PM.Player_Experience = PM.Player_Experience + 15;
            SpawnPooledTextLabel(PlayerGameObject.transform.position, "+15XP", false, false);
            Money = Money + 15;
            PlayerPrefs.SetInt("DoubleReward", 15);
            SAVE.SaveGame(false);
            UpdateMoneyLabel();
        }

        if (CurrentMissionType == 3)
        {
            Analytics.gua.sendEventHit("Missions", "Shootout", "Finish", 20);
            if (Tutorial)
            {
                TUT.GangstersKilled = true;
            }

            if (BuildingTakeOver)
            {
                POPM.NewPopMenu(2, true, 22, "Well done!\nThe building is now owned by you.\nYour real estate production has increased.\nHere is a small bonus: $15", null, false, "Continue", "Watch video");
                Money = Money + 15;
            }
            else
            {
                POPM.NewPopMenu(2, true, 22, "Well done!\nThat will teach them a lesson!\nReward: $30", null, false, "Continue", "Watch video");
                Money = Money + 30;
            }
            // The stored reward is 30 for both shootout results, while the money paid is $15 for a
            // takeover and $30 otherwise.
            PlayerPrefs.SetInt("DoubleReward", 30);
            PM.Player_Experience = PM.Player_Experience + 30;
            SAVE.SaveGame(false);
            

            PM.SwitchWeapon(0);
            PM.LockOnTarget = false;

            UpdateMoneyLabel();
            PM.TurnOffAllAnimations();
        }

        CarParkedInPlace = false;
        HasMission = false;
        HasPackage = false;
        CurrentMissionType = 0;
        AI.CheckMission();
        MissionInfoButton.SetActive(false);

        // The level threshold is 25 times the current level and must be strictly exceeded. At
        // level 2, for example, 51 XP triggers LevelUp. LevelUp sets experience back to 0, so any
        // surplus is not carried over.
        if (PM.Player_Experience > PM.Player_Level * 25)
        {
            LevelUp();
        }
    }

	/// <summary>
	/// ID must be 1 to 15. Both the price and the car object are looked up by field name, and
	/// GetField returns null for any other name.
	/// </summary>
	public void BuyCar(int ID)
	{
        bool CarBought = false;
        int BuyPrice = (int)GetType().GetField("CarBuyPrice_" + ID).GetValue(this);

        if (Money >= BuyPrice)
		{
			Money = Money - BuyPrice;
            UpdateMoneyLabel();
            CarBought = true;
        }

        if (CarBought)
        {
            PM.OwnedCar = ID;
            SAVE.SaveGame(false);

            // The new car copies its position from the old one before the old car is moved to x =
            // -10000. Reversing these steps would place the new car far off the map.
            PlayerCar.SetActive(false);

            GameObject TempCar = (GameObject)GetType().GetField("PlayerCarGO_" + ID).GetValue(this);
            // PM.CurrentBuilding must be set. Inside a building with a car spawn marker, the car
            // is placed there, turned 90 degrees and lifted 1.5 units. Otherwise it takes the old
            // car's place.
            if (PM.CurrentBuilding.BuildingCarSpawnPosition != null)
            {
                TempCar.transform.position = PM.CurrentBuilding.BuildingCarSpawnPosition.transform.position;
                TempCar.transform.eulerAngles = PM.CurrentBuilding.BuildingCarSpawnPosition.transform.eulerAngles;
                TempCar.transform.Rotate(0, 90, 0);
                TempCar.transform.Translate(Vector3.up * 1.5f);
            }
            else
            {
                TempCar.transform.position = PlayerCar.transform.position;
                TempCar.transform.eulerAngles = PlayerCar.transform.eulerAngles;
            }
            PlayerCar.transform.position = new Vector3(-10000, 0, 0);

            SM.PlayBuyItem();

            PlayerCar = TempCar;

            PlayerCar.SetActive(true);

            POPM.NewPopMenu(2, true, 0, "You purchased a car, it is parked outside.", null, false, "", "");
            Analytics.gua.sendEventHit("Buy Car", "Car " + ID, "Bought", 0);
        }
        else
        {
            POPM.NewPopMenu(2, false, 5, "You do not have enough money.\nWould you like to go to the shop?", null, false, "", "");
        }
    }

    /// <summary>
    /// Sends the player to the failure handler for the active mission type and then toggles the
    /// pause state. Called from the pause menu, this closes it. With no mission, only the pause
    /// toggle happens.
    /// </summary>
    public void QuitMission()
	{
        SM.PlayClick();

        if (Tutorial)
            return;

        if (CurrentMissionType == 1)
        {
            StealCarMissionFailed();
        }

        if (CurrentMissionType == 2)
        {
            PackageMissionFailed();
        }

        if (CurrentMissionType == 3)
        {
            ShootOutFailed();
        }

        PauseGame();
    }

    public void ShowMissionInfo()
    {
        SM.PlayClick();

        // Reopens the offer text for the current mission. For a car mission, the car render is
        // loaded again from CarTypeToSteal.
        if (HasMission == true)
        {
            PauseMenu.SetActive(false);
            WeaponsMenu.SetActive(false);
            RealEstateMenu.SetActive(false);
            SkillsMenu.SetActive(false);

            if (CurrentMissionType == 1)
            {
                POPM.NewPopMenu(1, true, 1, StealCarMissionInfo, (Texture2D)Instantiate(Resources.Load("Cars/Renders/Car_" + CarTypeToSteal + "_Render", typeof(Texture2D))), false, "", "");
            }

            if (CurrentMissionType == 2)
            {
                POPM.NewPopMenu(2, true, 0, PackageMissionInfo, null, false, "", "");
            }

            if (CurrentMissionType == 3)
            {
                POPM.NewPopMenu(2, true, 0, ShootoutMissionInfo, null, false, "", "");
            }
        }
    }

    /// <summary>
    /// Flips Paused. When pausing, it shows only one of the two mission buttons: mission info while
    /// a mission is active, the missions list otherwise. It also closes every submenu so the pause
    /// menu is the only one open.
    /// </summary>
    public void PauseGame()
    {
        SM.PlayClick();

        if (Paused)
        {
            Paused = false;
            PauseMenu.SetActive(false);
        }
        else
        {
            Paused = true;
            PauseMenu.SetActive(true);

            if (HasMission)
            {
                PauseMenuButton_MissionInfo.SetActive(true);
                PauseMenuButton_Missions.SetActive(false);
            }
            else
            {
                PauseMenuButton_MissionInfo.SetActive(false);
                PauseMenuButton_Missions.SetActive(true);
            }

            WeaponsMenu.SetActive(false);
            RealEstateMenu.SetActive(false);
            SkillsMenu.SetActive(false);
            MissionsMenu.SetActive(false);
        }
    }

    public void ShowWeaponMenu()
    {
        SM.PlayClick();

        // Closing the weapon menu applies the equipped weapon's information. Outside a building,
        // it also asks whether to enter and start the mission, then shows the minimap again.
        if (WeaponsMenu.activeSelf == true)
        {
            Paused = false;
            WeaponsMenu.SetActive(false);
            WI.SetWeaponInformation(PM.EquippedWeapon, true);

            if (IsInsideBuilding == false)
            {
                POPM.NewPopMenu(2, false, 7, "Do you want to enter the building and start the mission?", null, false, "", "");  
            }
            if (IsInsideBuilding == false)
            {
                MiniMap.SetActive(true);
            }
        }
        else
        {
            Paused = true;
            WeaponsMenu.SetActive(true);
            MiniMap.SetActive(false);
        }
    }

    public void CloseShop()
    {
        SM.PlayClick();

        Paused = false;
        ShopMenu.SetActive(false);
    }

    public void ShowShopMenuTab_1()
    {
        SM.PlayClick();

        // Both shop tab methods toggle the whole shop. If the shop is already open, calling either
        // one closes it, whichever tab is showing.
        if (ShopMenu.activeSelf == false)
        {
            Analytics.gua.sendEventHit("Shop", "Open", "Goldbars for real money", 25);

            Paused = true;
            PauseMenu.SetActive(false);
            ShopMenu.SetActive(true);

            WeaponsMenu.SetActive(false);
            RealEstateMenu.SetActive(false);

            ShopMenu.GetComponent<ShopScript>().Tab1.SetActive(true);
            ShopMenu.GetComponent<ShopScript>().Tab2.SetActive(false);
            MiniMap.SetActive(false);
        }
        else
        {
            Paused = false;
            ShopMenu.SetActive(false);
            if (IsInsideBuilding == false)
            {
                MiniMap.SetActive(true);
            }
        }
    }

    public void ShowShopMenuTab_2()
    {
        SM.PlayClick();

        if (ShopMenu.activeSelf == false)
        {
            Analytics.gua.sendEventHit("Shop", "Open", "money for goldbars", 25);

            Paused = true;
            PauseMenu.SetActive(false);
            ShopMenu.SetActive(true);

            WeaponsMenu.SetActive(false);
            RealEstateMenu.SetActive(false);

            ShopMenu.GetComponent<ShopScript>().Tab1.SetActive(false);
            ShopMenu.GetComponent<ShopScript>().Tab2.SetActive(true);
            MiniMap.SetActive(false);
        }
        else
        {
            Paused = false;
            ShopMenu.SetActive(false);
            if (IsInsideBuilding == false)
            {
                MiniMap.SetActive(true);
            }
        }
    }

    public void ShowSkillsMenu()
    {
        SM.PlayClick();

        // Opening the skills menu refreshes its labels and hides the level-up notice.
        if (SkillsMenu.activeSelf == false)
        {
            Paused = true;
            PauseMenu.SetActive(false);
            SkillsMenu.SetActive(true);
            UpdateSkillsMenu();
            LeveledUp.SetActive(false);
        }
        else
        {
            Paused = false;
            SkillsMenu.SetActive(false);
        }
    }

    public void ShowMissionsMenu()
    {
        SM.PlayClick();

        // New missions can't be chosen inside a building. The player is offered a prompt to leave
        // the building instead, and the menu is not toggled.
        if (IsInsideBuilding == true)
        {
            POPM.NewPopMenu(2, false, 21, "Please leave the building to choose another mission.\nWould you like to exit the building?", null, false, "", "");
        }
        else
        {
            if (MissionsMenu.activeSelf == false)
            {
                Paused = true;
                PauseMenu.SetActive(false);
                MissionsMenu.SetActive(true);
                MiniMap.SetActive(false);
            }
            else
            {
                Paused = false;
                MissionsMenu.SetActive(false);
                if (IsInsideBuilding == false)
                {
                    MiniMap.SetActive(true);
                }
            }
        }
    }

    public void ShowRealEstateMenu()
    {
        SM.PlayClick();

        if (Tutorial)
        {
            return;
        }

        // Opening always starts on the first tab and hides the completion panel from any earlier
        // purchase.
        if (RealEstateMenu.activeSelf == false)
        {
            Analytics.gua.sendEventHit("Real Estate", "Open menu", "Opened real estate menu", 25);

            Paused = true;
            PauseMenu.SetActive(false);

            MissionsMenu.SetActive(false);

            RealEstateMenu.SetActive(true);
            RealEstateMenu.GetComponent<RealEstateMenu>().SelectTab_1();
            MiniMap.SetActive(false);
            RealEstateDoneMenu.SetActive(false);
        }
        else
        {
            Paused = false;
            RealEstateMenu.SetActive(false);
            if (IsInsideBuilding == false)
            {
                MiniMap.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Each level grants 2 skill points. The new level and the reset experience are saved at once.
    /// </summary>
    public void LevelUp()
    {
        SM.PlayLevelUp();

        PM.Player_Experience = 0;
        PM.Player_Level++;
        PM.Player_SkillPoints = PM.Player_SkillPoints + 2;
        SAVE.SaveGame(false);

        LeveledUp.SetActive(true);
    }

    public void UpdateSkillsMenu()
    {
        SkillMenuHealthLabel.text = PM.Player_Health.ToString();
        SkillMenuStaminaLabel.text = PM.Player_Stamina.ToString();
        SkillMenuAimingLabel.text = PM.Player_Aiming.ToString();
        SkillMenuSkillPointsLabel.text = PM.Player_SkillPoints.ToString();
        SkillMenuLevelLabel.text = PM.Player_Level.ToString();
    }

    /// <summary>
    /// Each upgrade costs one skill point, and nothing changes when none are left. The labels are
    /// refreshed in every case.
    /// </summary>
    public void UpgradeHealth()
    {
        SM.PlayClick();

        if (PM.Player_SkillPoints > 0)
        {
            PM.Player_SkillPoints--;
            PM.Player_Health++;
            SAVE.SaveGame(false);
        }

        UpdateSkillsMenu();
    }

    public void UpgradeStamina()
    {
        SM.PlayClick();

        if (PM.Player_SkillPoints > 0)
        {
            PM.Player_SkillPoints--;
            PM.Player_Stamina++;
            SAVE.SaveGame(false);
            // Only a stamina upgrade re-applies the player variables right away.
            PM.SetPlayerVars();
        }

        UpdateSkillsMenu();
    }

    public void UpgradeAiming()
    {
        SM.PlayClick();

        if (PM.Player_SkillPoints > 0)
        {
            PM.Player_SkillPoints--;
            PM.Player_Aiming++;
            SAVE.SaveGame(false);
        }

        UpdateSkillsMenu();
    }




    //Object Pooled Effects
    public void SpawnPooledTextLabel(Vector3 POS, string TXT, bool ShowDollarIcon, bool FOLLOW)
    {
        // Cycles through four labels, indices 0 to 3, so PooledLabelArray needs at least four
        // entries. The fifth call reuses the first label.
        if (PooledLabelUsed > 3)
        { PooledLabelUsed = 0; }

        // Projects a point 2 units above the target into screen pixels, then shifts it so the
        // origin is the screen centre, because the label's local position is measured from the
        // centre. On a 1920x1080 screen, a point at pixel (960, 540) maps to (0, 0).
        Vector3 scrpos = GameCamera.GetComponent<Camera>().WorldToScreenPoint(new Vector3(POS.x, POS.y + 2, POS.z));
        PooledLabelArray[PooledLabelUsed].transform.localPosition = new Vector3(scrpos.x - (Screen.width / 2), scrpos.y - (Screen.height / 2), 0);

        PooledLabelArray[PooledLabelUsed].GetComponent<UILabel>().text = TXT;
        PooledLabelArray[PooledLabelUsed].SetActive(true);
        if (ShowDollarIcon)
        {
            PooledLabelArray[PooledLabelUsed].GetComponent<PooledLabelScript>().DollarsIcon.SetActive(true);
        }
        PooledLabelArray[PooledLabelUsed].GetComponent<PooledLabelScript>().enabled = true;
        // The label script receives the world position and the follow flag, presumably so it can
        // keep placing the label over the target.
        PooledLabelArray[PooledLabelUsed].GetComponent<PooledLabelScript>().TargetPosition = POS;
        PooledLabelArray[PooledLabelUsed].GetComponent<PooledLabelScript>().DoFollow = FOLLOW;

        PooledLabelUsed++;
    }

    /// <summary>
    /// Reuses ten particle objects per impact type in round robin. Type must be 1 to 9, since it
    /// selects both the array, by name, and the counter. Every counter is wrapped back to 0 after
    /// passing 9, whatever Type is given.
    /// </summary>
    public void SpawnPooledImpactEffect(Vector3 POS, Vector3 LookPOS, int Type)
    {
        if (ImpactUsed_1 > 9)
        { ImpactUsed_1 = 0; }
        if (ImpactUsed_2 > 9)
        { ImpactUsed_2 = 0; }
        if (ImpactUsed_3 > 9)
        { ImpactUsed_3 = 0; }
        if (ImpactUsed_4 > 9)
        { ImpactUsed_4 = 0; }
        if (ImpactUsed_5 > 9)
        { ImpactUsed_5 = 0; }
        if (ImpactUsed_6 > 9)
        { ImpactUsed_6 = 0; }
        if (ImpactUsed_7 > 9)
        { ImpactUsed_7 = 0; }
        if (ImpactUsed_8 > 9)
        { ImpactUsed_8 = 0; }
        if (ImpactUsed_9 > 9)
        { ImpactUsed_9 = 0; }

        GameObject[] TempGO = (GameObject[])GetType().GetField("ImpactArray_" + Type).GetValue(this);

        if (Type == 1)
        {
            TempGO[ImpactUsed_1].transform.position = POS;
            TempGO[ImpactUsed_1].transform.LookAt(LookPOS);
            TempGO[ImpactUsed_1].GetComponent<ParticleSystem>().Play();
            ImpactUsed_1++;
        }
        if (Type == 2)
        {
            TempGO[ImpactUsed_2].transform.position = POS;
            TempGO[ImpactUsed_2].transform.LookAt(LookPOS);
            TempGO[ImpactUsed_2].GetComponent<ParticleSystem>().Play();
            ImpactUsed_2++;
        }
        if (Type == 3)
        {
            TempGO[ImpactUsed_3].transform.position = POS;
            TempGO[ImpactUsed_3].transform.LookAt(LookPOS);
            TempGO[ImpactUsed_3].GetComponent<ParticleSystem>().Play();
            ImpactUsed_3++;
        }
        if (Type == 4)
        {
            TempGO[ImpactUsed_4].transform.position = POS;
            TempGO[ImpactUsed_4].transform.LookAt(LookPOS);
            TempGO[ImpactUsed_4].GetComponent<ParticleSystem>().Play();
            ImpactUsed_4++;
        }
        if (Type == 5)
        {
            TempGO[ImpactUsed_5].transform.position = POS;
            TempGO[ImpactUsed_5].transform.LookAt(LookPOS);
            TempGO[ImpactUsed_5].GetComponent<ParticleSystem>().Play();
            ImpactUsed_5++;
        }
        if (Type == 6)
        {
            TempGO[ImpactUsed_6].transform.position = POS;
            TempGO[ImpactUsed_6].transform.LookAt(LookPOS);
            TempGO[ImpactUsed_6].GetComponent<ParticleSystem>().Play();
            ImpactUsed_6++;
        }
        if (Type == 7)
        {
            TempGO[ImpactUsed_7].transform.position = POS;
            TempGO[ImpactUsed_7].transform.LookAt(LookPOS);
            TempGO[ImpactUsed_7].GetComponent<ParticleSystem>().Play();
            ImpactUsed_7++;
        }
        if (Type == 8)
        {
            TempGO[ImpactUsed_8].transform.position = POS;
            TempGO[ImpactUsed_8].transform.LookAt(LookPOS);
            TempGO[ImpactUsed_8].GetComponent<ParticleSystem>().Play();
            ImpactUsed_8++;
        }
        if (Type == 9)
        {
            TempGO[ImpactUsed_9].transform.position = POS;
            TempGO[ImpactUsed_9].transform.LookAt(LookPOS);
            TempGO[ImpactUsed_9].GetComponent<ParticleSystem>().Play();
            ImpactUsed_9++;
        }
    }


    //Generic Tools
    private GameObject GetClosestObject(GameObject[] ObjectsArray = null, List<GameObject> ObjectsList = null)
    {
        float closestDistance = Mathf.Infinity;
        GameObject closestObj = null;

        if(ObjectsArray != null)
        {
            foreach (GameObject potentialTarget in ObjectsArray)
            {
                if (potentialTarget != null)
                {
                    float distance = Vector3.Distance(potentialTarget.transform.position, new Vector3(PlayerCharacter.transform.position.x, potentialTarget.transform.position.y, PlayerCharacter.transform.position.z));

                    if (distance < 3 && distance < closestDistance)
                    {
                        closestObj = potentialTarget;
                        closestDistance = distance;
                    }
                }
            }
        }
        else if (ObjectsList != null)
        {
            foreach (GameObject potentialTarget in ObjectsList)
            {
                float distance = Vector3.Distance(potentialTarget.transform.position, new Vector3(PlayerCharacter.transform.position.x, potentialTarget.transform.position.y, PlayerCharacter.transform.position.z));

                if (distance < 2 && distance < closestDistance)
                {
                    closestObj = potentialTarget;
                    closestDistance = distance;
                }
            }
        }

        return closestObj;
    }

    private bool PlayerMoveDown;
    private bool PlayerMoveUp;
    private float PlayerMoveMaxY;

    /// <summary>
    /// Snaps the character beside the driver door and plays the entry animation. The character is
    /// parented to the car so it moves with it. After 2.7 seconds it sinks 0.01 units per frame for
    /// another 2.7 seconds. Only then does control switch to driving mode.
    /// </summary>
    IEnumerator EnterVehicle(GameObject GO)
    {
        Debug.Log("Enter Vehicle ENUM");

        // When a traffic car is passed in, the drivable copy made by ReplaceWithDrivableCar is
        // used instead.
        if(GO.GetComponent<PlayerCar>() == null)
        {
            GO = GO.GetComponent<AdvancedAiCarScript>().ReplacedCar;
        }

        GO.GetComponent<PlayerCar>().SwitchToMergedModel(false);

        GameCamera.FollowPlayer = false;
        PM.PlayingEnterExitCarAnimation = true;
        PM.TurnOffAllAnimations();
        TPC.m_Animator.SetBool("EnterCar", true);
        GO.GetComponent<PlayerCar>().CarDoor.GetComponent<OpenCarDoor>().StartAnimation = true;

        // Places the character at the car's position, turned with the car, shifted 2 units to its
        // left and 0.597 down. It is then turned 90 degrees to face the door.
        PlayerCharacter.transform.position = GO.transform.position;
        PlayerCharacter.transform.rotation = Quaternion.Euler(0, GO.transform.eulerAngles.y, 0);
        PlayerCharacter.transform.Translate(Vector3.left * 2);
        PlayerCharacter.transform.Translate(Vector3.up * -0.597f);
        PlayerCharacter.transform.rotation = Quaternion.Euler(0, GO.transform.eulerAngles.y + 90, 0);

        PlayerCharacter.transform.parent = GO.transform;

        GameCamera.playerCar = GO.GetComponent<Transform>();
        GameCamera.playerRigid = GO.GetComponent<Rigidbody>();

        SetCamera(2);

        SM.PlayEnterCar();

        yield return new WaitForSeconds(2.7f);
        PlayerMoveDown = true;
        yield return new WaitForSeconds(2.7f);
        PlayerMoveDown = false;

        // The character is unparented before it is deactivated. While driving, only the car is the
        // player object.
        PlayerCharacter.transform.parent = null;

        PM.PlayingEnterExitCarAnimation = false;
        TPC.m_Animator.SetBool("EnterCar", false);
        
        GO.GetComponent<PlayerCar>().SwitchToMergedModel(true);

        PM.PlayerMovementMode = 2;
        PlayerGameObject = GO;

        WalkingControls.SetActive(false);
        DrivingControls.SetActive(true);

        if (GO.GetComponent<PlayerCar>() != null)
        {
            GO.GetComponent<PlayerCar>().SwitchToDrivingMode(true);
        }

        PlayerCharacter.SetActive(false);

        EnterExitTexture.spriteName = "getOut";
        EnterExitTexture.GetComponent<UIButton>().normalSprite = "getOut";

        if (Tutorial && TUT.AtTutorialStep == 6)
        {
            TUT.EnteredCar();
        }

        // During a car mission, getting into a car of the requested type picks a random delivery
        // spot and shows it. Any spot chosen earlier is hidden first, so only one stays active.
        if (CurrentMissionType == 1)
        {
            if (CarTypeToSteal == PlayerGameObject.GetComponent<PlayerCar>().CarType)
            {
                IsDrivingMissionCar = true;
                POPM.NewPopMenu(2, true, 0, "Well done!\nYou got the car i want.\nNow drive it to the delivery area to get paid!", null, false, "", "");

                if (CarDeliverySpot != null)
                {
                    CarDeliverySpot.SetActive(false);
                }
                CarDeliverySpot = CarDeliverySpotArray[UnityEngine.Random.Range(0, CarDeliverySpotArray.Length)];
                CarDeliverySpot.SetActive(true);
            }
        }
        MiniMap.GetComponent<UIMiniMap>().target = PlayerGameObject.transform;
    }

    /// <summary>
    /// Reverses EnterVehicle. Walking controls come back at once. The character is placed by the
    /// door, dropped to y = -1, and after 2.5 seconds rises for 2.9 seconds, clamped to its
    /// previous height. After that the camera and minimap switch back to the character and the
    /// car's components are disabled.
    /// </summary>
    IEnumerator ExitVehicle()
    {
        Debug.Log("Exit Vehicle ENUM");

        PM.PlayerMovementMode = 1;

        WalkingControls.SetActive(true);
        DrivingControls.SetActive(false);

        PlayerCharacter.SetActive(true);
        PlayerCharacter.transform.position = PlayerGameObject.transform.position;
        PlayerCharacter.transform.rotation = Quaternion.Euler(0, PlayerGameObject.transform.eulerAngles.y, 0);
        PlayerCharacter.transform.Translate(Vector3.left * 2);
        PlayerCharacter.transform.Translate(Vector3.up * -0.597f);
        PlayerCharacter.transform.rotation = Quaternion.Euler(0, PlayerGameObject.transform.eulerAngles.y + 90, 0);

        PlayerGameObject.GetComponent<PlayerCar>().SwitchToMergedModel(false);

        PM.PlayingEnterExitCarAnimation = true;
        PM.TurnOffAllAnimations();
        TPC.m_Animator.SetBool("ExitCar", true);
        PlayerGameObject.GetComponent<PlayerCar>().CarDoor.GetComponent<OpenCarDoor>().StartAnimation = true;

        // This car's reward is recorded on every exit, before any mission check. FinishMission
        // pays the value from the car the player just left.
        MissionCarReward = PlayerGameObject.GetComponent<PlayerCar>().CarReward;

        SM.PlayEnterCar();

        // The height before the drop is saved so the rising step in Update can stop there.
        PlayerMoveMaxY = PlayerCharacter.transform.position.y;
        PlayerCharacter.transform.position = new Vector3(PlayerCharacter.transform.position.x, -1, PlayerCharacter.transform.position.z);

        yield return new WaitForSeconds(2.5f);
        PlayerMoveUp = true;

        yield return new WaitForSeconds(2.9f);
        PlayerMoveUp = false;

        PM.PlayingEnterExitCarAnimation = false;
        TPC.m_Animator.SetBool("ExitCar", false);

        PlayerGameObject.GetComponent<PlayerCar>().SwitchToMergedModel(true);

        GameCamera.playerCar = PlayerCharacter.GetComponent<Transform>();
        GameCamera.playerRigid = PlayerCharacter.GetComponent<Rigidbody>();

        SetCamera(1);

        PlayerGameObject.GetComponent<RCCCarControllerV2>().enabled = false;
        PlayerGameObject.GetComponent<RCCCarCameraConfig>().enabled = false;
        PlayerGameObject.GetComponent<PlayerCar>().enabled = false;

        PM.SetCorrectYPosition();

        GameCamera.FollowPlayer = true;
        IsDrivingMissionCar = false;

        PlayerGameObject = PlayerCharacter;

        EnterExitTexture.spriteName = "getIn";
        EnterExitTexture.GetComponent<UIButton>().normalSprite = "getIn";

        // A car mission ends when the player steps out with CarParkedInPlace true.
        if (CurrentMissionType == 1 && CarParkedInPlace == true)
        {
            FinishMission();
        }

        MiniMap.GetComponent<UIMiniMap>().target = PlayerCharacter.transform;
    }

    /// <summary>
    /// The instant exit used when a shootout starts. It applies the same end state as ExitVehicle
    /// without animation, delays or door movement. It neither records the car reward nor checks
    /// whether the mission is finished.
    /// </summary>
    public void ExitCarNOW()
    {
        PM.PlayerMovementMode = 1;

        WalkingControls.SetActive(true);
        DrivingControls.SetActive(false);

        PlayerCharacter.SetActive(true);

        PM.TurnOffAllAnimations();

        PlayerGameObject.GetComponent<PlayerCar>().SwitchToMergedModel(true);

        GameCamera.playerCar = PlayerCharacter.GetComponent<Transform>();
        GameCamera.playerRigid = PlayerCharacter.GetComponent<Rigidbody>();

        SetCamera(1);

        PlayerGameObject.GetComponent<RCCCarControllerV2>().enabled = false;
        PlayerGameObject.GetComponent<RCCCarCameraConfig>().enabled = false;
        PlayerGameObject.GetComponent<PlayerCar>().enabled = false;

        PM.SetCorrectYPosition();

        GameCamera.FollowPlayer = true;
        IsDrivingMissionCar = false;

        PlayerGameObject = PlayerCharacter;

        EnterExitTexture.spriteName = "getIn";
        EnterExitTexture.GetComponent<UIButton>().normalSprite = "getIn";

        MiniMap.GetComponent<UIMiniMap>().target = PlayerCharacter.transform;
    }

	public void MoreGames()
	{
        Application.OpenURL("https://play.google.com/store/apps/developer?id=MobileGames");
    }

	public void QuitGame()
	{
		Application.Quit ();
	}

    public void ShowAdvertisement()
    {
        // Ads are skipped only when the "DisableAds" preference is exactly 1. A missing key reads
        // as 0, so ads show by default.
        if (PlayerPrefs.GetInt("DisableAds") != 1)
        {
            AdsHandler.Instance.LoadAd();
        }
    }

    public void AskForRating()
    {
        if (!Tutorial)
        {
            // Prompts once the counter from FinishMission reaches 7, then resets it to 0. During
            // the tutorial the count keeps growing without a prompt.
            if (PlayerPrefs.GetInt("AskForRating") >= 7)
            {
                PlayerPrefs.SetInt("AskForRating", 0);
                POPM.NewPopMenu(3, false, 20, "Hello,\nAre you enjoying the game?\nIf that is the case would you like to rate this game?\nIt only takes a moment!", null, false, "", "");
            }
        }
    }

    public void OpenFacebook()
    {
        Application.OpenURL("https://www.facebook.com/WelbeVel");
        // The $50 bonus is paid only the first time, tracked by the "OpenedFacebook" preference.
        // It is saved immediately so reopening the page can't pay it again.
        if(PlayerPrefs.GetInt("OpenedFacebook") == 0)
        {
            PlayerPrefs.SetInt("OpenedFacebook", 1);

            Money = Money + 50;
            UpdateMoneyLabel();
            SM.PlayMissionFinish();
            SAVE.SaveGame(false);
        }
    }
}
