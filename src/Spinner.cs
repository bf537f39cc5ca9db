using UnityEngine;

/// <summary>
/// Constant spin around z using Unity time rather than Time2.
/// </summary>
public class Spinner : MonoBehaviour {

    // spin speed in degrees per second
    public float spinSpeed;
    
    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
        transform.Rotate( 0, 0, spinSpeed * Time.deltaTime, Space.World );
    }
}
