/*
 * Serializable per-frame assembly data: start and target positions, skeleton position, and prefab.
 */
using UnityEngine;
using System;

[System.Serializable]

public class PartsInfo
{
    //초기 위치
    public Vector2 originPosition;
    //목표 위치
    public Vector2 position;
    public Vector2 skeletonPosition;
    public GameObject parts;
}
