using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so attaching this component changes nothing.
/// </summary>
public class NewBehaviourScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
