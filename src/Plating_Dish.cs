using UnityEngine;


/// <summary>
/// 盘子类型
/// </summary>
[System.Serializable]
public class PlateType {
    /// <summary>
    /// 菜名
    /// </summary>
    public string dishName;
    /// <summary>
    /// 盘子图像
    /// </summary>
    public Sprite plate;
}

/// <summary>
/// Picks the plate sprite by the chosen dish name; the first match wins, and with no match the
/// sprite stays as it is.
/// </summary>
public class Plating_Dish : MonoBehaviour {
    /// <summary>
    /// 盘子类型
    /// </summary>
    public PlateType[] plateType;
    /// <summary>
    /// SpriteRenderer的组件
    /// </summary>
    public SpriteRenderer sr;

    void Start()
    {
        // 获取选择的菜名
        GameData gameData = Singleton<DataManager>.Instance.GetGameData();
        foreach (PlateType pt in plateType)
        {
            if (pt.dishName == gameData.selectDishName)
            {
                sr.sprite = pt.plate;
                break;
            }
        }
    }

    void Update()
    {
    }
}
