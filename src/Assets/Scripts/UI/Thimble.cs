/*
 * Raises onClick when the mouse is pressed on this object's collider.
 */
using UnityEngine;

namespace UI
{
    public class Thimble : MonoBehaviour
    {
        public UnityEngine.Events.UnityEvent onClick;

        public void OnMouseDown()
        {
            onClick.Invoke();
        }
    }
}
