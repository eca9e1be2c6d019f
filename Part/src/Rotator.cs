/*
 * Spins its object about the local up axis at speed degrees per second, from a random starting
 * heading set in Start.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
    public float speed = 20.0f;
    
    private Transform rotationTransform;
    
    void Start () {
        rotationTransform = transform;
        
        rotationTransform.localRotation = Quaternion.AngleAxis(Random.Range(0.0f, 360.0f), Vector3.up);
    }

    void Update () {
        rotationTransform.localRotation *= Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.up);
    }
}
