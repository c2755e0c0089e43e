/*
 * Three shooting styles with implicit values 0 to 2, one laser and two bullet kinds.
 */
using UnityEngine;

public enum ShootingType{
	staticLaser, bulletOnce, bulletSequence
}
