/*
 * Holds the tower ids as static readonly ints grouped by the hundreds digit: 1 to 6 are melee,
 * machine gun, flame, bombardment, missile and energy, 7 is support and 8 is special. Groups 1 to
 * 6 share one pattern, x11 and x12 first, then pairs x23/x24 and x33/x34. TowerCard reads the
 * group as id / 100, and its random constructor produces only x11 ids from groups 1 to 6 and
 * SlowTower. Because the fields are readonly rather than const, they cannot be used as switch case
 * labels.
 */
using UnityEngine;

public static class TowerID
{
    //근거리
    public static readonly int MeleeTower   = 111;
    public static readonly int Sword        = 112;
    public static readonly int Octopus1     = 123;
    public static readonly int Octopus2     = 124;
    public static readonly int Hammer1      = 133;
    public static readonly int Hammer2      = 134;

    //기관총
    public static readonly int GunTower     = 211;
    public static readonly int MachineGun   = 212;
    public static readonly int Vulcan1      = 223;
    public static readonly int Vulcan2      = 224;
    public static readonly int RailGun1     = 233;
    public static readonly int RailGun2     = 234;

    //화염
    public static readonly int FlameTower   = 311;
    public static readonly int FlameShower  = 312;
    public static readonly int Napalm1      = 323;
    public static readonly int Napalm2      = 324;
    public static readonly int FlameField1  = 333;
    public static readonly int FlameField2  = 334;

    //폭격
    public static readonly int Mortar       = 411;
    public static readonly int Mortar2      = 412;
    public static readonly int Homing1      = 423;
    public static readonly int Homing2      = 424;
    public static readonly int Cluster1     = 433;
    public static readonly int Cluster2     = 434;

    //미사일
    public static readonly int Missile      = 511;
    public static readonly int BigMissle    = 512;
    public static readonly int AirMine1     = 523;
    public static readonly int AirMine2     = 524;
    public static readonly int Multi1       = 533;
    public static readonly int Multi2       = 534;

    //에너지
    public static readonly int Laser        = 611;
    public static readonly int LaserGun     = 612;
    public static readonly int Energy1      = 623;
    public static readonly int Energy2      = 624;
    public static readonly int Wing1        = 633;
    public static readonly int Wing2        = 634;

    //지원
    public static readonly int SlowTower      = 711;
    /// <summary>
    /// Support ids break the pattern: tens digits run 1 to 7 and the last digit varies, while id /
    /// 100 still gives group 7.
    /// </summary>
    public static readonly int AirSlow      = 722;
    public static readonly int DamageUp     = 732;
    public static readonly int EMP          = 743;
    public static readonly int Recovery     = 753;
    public static readonly int RangeUp      = 763;
    public static readonly int SpeedUp      = 773;

    //특수 타워
    public static readonly int Trap         = 811;
    public static readonly int Nuclear      = 812;
}
