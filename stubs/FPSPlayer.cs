// Stand-in for the FPS player package, which can't be had: only the members GameManager uses. Health
// is on the 100-point scale of GameManager.UpdatePlayerHealth.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100f;
    public float maximumHitPoints = 100f;
    public PlayerWeapons PlayerWeaponsComponent;
}

public class PlayerWeapons : MonoBehaviour
{
    public int currentWeapon;
}
