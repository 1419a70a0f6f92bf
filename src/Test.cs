using UnityEngine;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    void ButtonClick() {
        // Additive load keeps this scene's objects alongside the loaded "Level" scene.
        Application.LoadLevelAdditive("Level");
    }

    // Update is called once per frame
    void Update () {
	
	}
}
