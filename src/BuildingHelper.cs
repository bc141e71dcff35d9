/*
 * Holds a list of model objects assigned in the inspector.
 */
using UnityEngine;

public class BuildingHelper : MonoBehaviour
{
	public GameObject[] models;
}
