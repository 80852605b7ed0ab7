using UnityEngine;

public class TransformRotator : MonoBehaviour {

    // Degrees about z each frame.
    public float speed;

    void Update () {
        transform.Rotate(0, 0, speed);
    }
}
