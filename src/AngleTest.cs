using UnityEngine;

public class AngleTest : MonoBehaviour {

    // Start is called before the first frame update
    void Start() {
        // Logs 135. Vector3.Angle returns the unsigned angle in degrees, from 0 to 180.
        Debug.Log(Vector3.Angle(new Vector3(-1, -1, 0), Vector3.up));
    }

    // Update is called once per frame
    void Update() {

    }
}
