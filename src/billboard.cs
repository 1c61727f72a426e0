/*
 * Each frame, rotates the object to face the main camera.
 */
using UnityEngine;

public class billboard : MonoBehaviour {
    void Update() {
        transform.LookAt(Camera.main.transform.position,Vector3.up);
    }
}
