/*
 * Empty component marking a vehicle view, created by Factory.
 */
using UnityEngine;

namespace LevelObjects
{
    public class TankView : MonoBehaviour
    {
    }
}
