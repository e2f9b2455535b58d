using UnityEngine;

/// <summary>
/// The class containing the animation to move an object back & forth a certain distance
/// </summary>
public class ArrowAnimator : MonoBehaviour
{
    /// <summary>
    /// The class containing details on the object to animate
    /// </summary>
    [System.Serializable] // Allows this class to be visible in the inspector
    public class ElementDescriptor
    {
        /// <summary>
        /// The gameobject to animate back & forth
        /// </summary>
        public GameObject animObject;
        /// <summary>
        /// Hidden because OnEnable overwrites it.
        /// </summary>
        [HideInInspector]
        /// <summary>
        /// The start position of the object being animated
        /// </summary>
        public Vector3 startPosition;
        /// <summary>
        /// The distance the object should be animated back & forth
        /// </summary>
        public float distance;
        /// <summary>
        /// The speed to animate the object (determines how fast it is)
        /// </summary>
        public float speed;
        /// <summary>
        /// The direction the object is traveling in the animation
        /// </summary>
        public int direction; // 0: left-2-right, 1: right-2-left
    }

    /// <summary>
    /// The object (or objects) to animate back & forth
    /// </summary>
    public ElementDescriptor[] animObject;

	// Use this for initialization
	void Start ()
    {
        
    }

    /// <summary>
    /// Set the gameobject position data for each element
    /// </summary>
    void OnEnable()
    {
        foreach (ElementDescriptor element in this.animObject)
        {
            // Taken again on each enable, so the swing is measured in world space from wherever
            // the object sits at that moment.
            element.startPosition = element.animObject.transform.position;
        }
    }

    /// <summary>
    /// Handles the animation for each element back & forth
    /// </summary>
    void Update()
    {
        // An element whose direction is neither 0 nor 1 never moves.
        foreach (ElementDescriptor element in this.animObject)
        {
            // Left to right animation
            if (element.direction == 0)
            {
                // Translate moves along local axes, but the bounds test uses world x. With
                // distance 20, the object first goes 20 past the start, then swings 40 to the
                // other side, so the full travel is twice the distance.
                element.animObject.transform.Translate(new Vector2(-element.speed * Time.deltaTime, 0));

                // The flip is checked after the step, so the object can pass the bound by up to
                // speed × deltaTime.
                if ((element.startPosition - element.animObject.transform.position).x > element.distance)
                {
                    element.direction = 1;
                }
            }

            // Right to left animation
            else if (element.direction == 1)
            {
                element.animObject.transform.Translate(new Vector2(element.speed * Time.deltaTime, 0));

                if ((element.startPosition - element.animObject.transform.position).x < -element.distance)
                {
                    element.direction = 0;
                }
            }
        }
    }
}
