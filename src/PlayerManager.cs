using UnityEngine;
using System.Collections.Generic;

public class PlayerManager : MonoBehaviour
{
    public int PlayerMovementMode = 1;
    /*
        1 = On foot
        2 = Driving
    */
    public int OwnedCar;
    public List<GameObject> PlayerCars = new List<GameObject>();
    public bool PlayingEnterExitCarAnimation;
    public bool CanEnterExitBuilding;
    public bool LockOnTarget;
    public int PlayerHealth;
    public int PlayerStamina;

    public int Player_Health = 1;
    public int Player_Stamina = 1;
    public int Player_Aiming = 1;
    public int Player_SkillPoints;
    public int Player_Level = 1;
    public int Player_Experience;
    public int EquippedWeapon = 1;

    public BuildingScript CurrentBuilding;

    GameManager GM;
    Animator PlayerAnimator;

    private void Awake()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        PlayerAnimator = GetComponent<Animator>();
    }

    /// <summary>
    /// Health and stamina scale with their skills as in AcceptMission_Shootout: 95 + 5 a point.
    /// </summary>
    public void SetPlayerVars()
    {
        PlayerHealth = 95 + (Player_Health * 5);
        PlayerStamina = 95 + (Player_Stamina * 5);
    }

    public void TurnOffAllAnimations()
    {
        PlayerAnimator.SetBool("Idle", false);
        PlayerAnimator.SetBool("Walk", false);
        PlayerAnimator.SetBool("EnterCar", false);
        PlayerAnimator.SetBool("ExitCar", false);
    }

    public void SetIdle()
    {
        PlayerAnimator.SetBool("Idle", true);
    }

    /// <summary>
    /// Casts down from the character's height above its feet, so that one still sunk into a car
    /// seat comes up too.
    /// </summary>
    public void SetCorrectYPosition()
    {
        RaycastHit Hit;
        if (Physics.Raycast(transform.position + Vector3.up * 2, -Vector3.up, out Hit))
        {
            transform.position = Hit.point;
        }
    }

    /// <summary>
    /// Weapon 0 puts the weapon away. EquippedWeapon is left as it is.
    /// </summary>
    public void SwitchWeapon(int WeaponID)
    {
        GM.CombatMode = WeaponID != 0;
        GM.CombatControls.SetActive(GM.CombatMode);
        GM.WalkingControls.SetActive(!GM.CombatMode);
    }
}
