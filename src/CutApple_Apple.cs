using UnityEngine;

/// <summary>
/// Replaces itself with one randomly chosen apple prefab; Random.Range on ints excludes the upper
/// bound, so every index is valid.
/// </summary>
public class CutApple_Apple : MonoBehaviour {
    public GameObject[] prefApples;
	// Use this for initialization
	void Start () {
        GameObject.Instantiate(prefApples[Random.Range(0, prefApples.Length)]);
        DestroyObject(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
