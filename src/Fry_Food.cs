using UnityEngine;
using DragonBones;

public class Fry_Food : MonoBehaviour 
{
    public UnityArmatureComponent bone;
    public MeshRenderer mr;
    // Use this for initialization
    void Start() 
    {
        // Starts fully transparent. Update then sets alpha from Fry_Progress every frame.
        mr.material.color = new Color(1f,1f,1f,0f);
    }
	
    // Update is called once per frame
    void Update() 
    {
        var color = mr.material.color;
        color.a = Singleton<Fry_Progress>.Instance.GetProgress();
        mr.material.color = color;
    }
}
