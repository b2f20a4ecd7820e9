using UnityEngine;
using DragonBones;

/// <summary>
/// Plays the finished dish's animation once at the end of the meal.
/// </summary>
public class GameEnd : MonoBehaviour
{
    public UnityArmatureComponent bone;

    public void PlayDishAnim(string dishName)
    {
        bone.gameObject.SetActive(true);
        bone.animation.Play(dishName, 1);
    }
}
