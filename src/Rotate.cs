using UnityEngine;

public class Rotate : MonoBehaviour
{
	Vector3 angle;
    // Use this for initialization
    void Start()
    {
		angle = transform.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
		// Spins 100 degrees per second about Y, so one turn takes 3.6 seconds.
		angle.y += Time.deltaTime*100;
		transform.eulerAngles = angle;
    }
}
