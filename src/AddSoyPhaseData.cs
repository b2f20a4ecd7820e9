using UnityEngine;

[System.Serializable]
public class AddSoyPhaseData
{
    public GameObject prefSoy;
    public string animationName;
}
