/*
 * Declares an empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace UI
{
    public class BuyVehicleDlg : MonoBehaviour
    {
    }
}
