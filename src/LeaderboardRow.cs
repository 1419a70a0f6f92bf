/*
 * Holds one row's rank, name and score text meshes and a material.
 */
using UnityEngine;

public class LeaderboardRow : MonoBehaviour
{
	public tk2dTextMesh rank;
	public Material avatar;
	public tk2dTextMesh playerName;
	public tk2dTextMesh score;
}
