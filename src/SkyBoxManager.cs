/*
 * Changes the scene skybox to a random material without repeating one until all have been used.
 * For the materials named sunset, snowMountain and coolField, it also sets the "_Rotation" shader
 * value to one picked at random from the matching inspector array.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkyBoxManager : SingletonBehaviour<SkyBoxManager>
{
    public Material[] skyBoxes;
    [Header("天空盒的方向---")]
    public int[] sunsetArray;
    public int[] snowMountainArray;
    public int[] coolFieldArray;
    /// <summary>
    /// Indexes not yet used in the current cycle. The list is refilled from all materials once it
    /// is empty.
    /// </summary>
    private List<int> availableMat;

    public override void Awake()
    {
        base.Awake();
        availableMat = new List<int>();
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// 改变天空盒
    /// </summary>
    public void ChangeSkyBox()
    {
        int index = GetNewSkyBoxMatIndex();
        RenderSettings.skybox = skyBoxes[index];
        // The check compares the material name, so a skybox with any other name keeps its current
        // rotation.
        if (RenderSettings.skybox.name == "sunset")
        {
            int rotationIndex = Random.Range(0, sunsetArray.Length);
            RenderSettings.skybox.SetInt("_Rotation", sunsetArray[rotationIndex]);
        }
        else if (RenderSettings.skybox.name == "snowMountain")
        {
            int rotationIndex = Random.Range(0, snowMountainArray.Length);
            RenderSettings.skybox.SetInt("_Rotation", snowMountainArray[rotationIndex]);
        }
        else if (RenderSettings.skybox.name == "coolField")
        {
            int rotationIndex = Random.Range(0, coolFieldArray.Length);
            RenderSettings.skybox.SetInt("_Rotation", coolFieldArray[rotationIndex]);
        }
    }

    /// <summary>
    /// 获取新的不同的天空盒
    /// </summary>
    /// <returns></returns>
    private int GetNewSkyBoxMatIndex()
    {
        if (availableMat.Count == 0)
        {
            for (int i = 0; i < skyBoxes.Length; i++)
            {
                availableMat.Add(i);
            }
        }
        // Random.Range with ints excludes 1000, so the mod gives a position from 0 to Count - 1.
        // After a refill, the last material of the previous cycle can come up again straight away.
        int currentMat = availableMat[Random.Range(0, 1000) % availableMat.Count];
        // Removes by value. The list holds each index once, so exactly that entry goes.
        availableMat.Remove(currentMat);
        return currentMat;
    }
}
