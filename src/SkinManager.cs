/*
 * Holds the car meshes and textures that shop slots index by skin number, tracks the skin on
 * display, and prices it in tiers of five.
 */
using UnityEngine;

/// <summary>
/// 皮肤管理类
/// </summary>
public class SkinManager : SingletonBehaviour<SkinManager>
{
    [Header("mesh --- ")]
    public GameObject[] carMeshObjs;

    [Header("car textures --- ")]
    public Texture[] carTextures;

    /// <summary>
    /// 当前展示的车辆的序号
    /// </summary>
    [HideInInspector]
    public int currentDisplayingCarIndex;

    public override void Awake()
    {
        base.Awake();
        // "CarLock" + 1 makes the key "CarLock1", so car 1 is marked unlocked on every start.
        PlayerPrefs.SetInt("CarLock" + 1, 1);
    }

    /// <summary>
    /// 获取当前展示的序号的车的价格
    /// </summary>
    /// <returns></returns>
    public int GetCurrentShowingCarPrice()
    {
        // Skins 1 to 5 cost 200, and each later block of five costs 50 more up to 400 for skins 21
        // to 25. Anything above 25 costs 500, so skin 12 costs 300 and skin 30 costs 500. Indexes
        // of 0 or below also fall into the 200 tier.
        int price = 200;
        if (currentDisplayingCarIndex <= 5)
        {
            price = 200;
        }
        else if (currentDisplayingCarIndex <= 10)
        {
            price = 250;
        }
        else if (currentDisplayingCarIndex <= 15)
        {
            price = 300;
        }
        else if (currentDisplayingCarIndex <= 20)
        {
            price = 350;
        }
        else if (currentDisplayingCarIndex <= 25)
        {
            price = 400;
        }
        else
        {
            price = 500;
        }
        return price;
    }
}
