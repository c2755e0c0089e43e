/*
 * Three members with implicit values 0, 1 and 2, one for selling and two for composing.
 */
using UnityEngine;

public enum SelectedFlag{
	SELL, COMPOSE_BASE, COMPOSE_SOURCE
	
}
