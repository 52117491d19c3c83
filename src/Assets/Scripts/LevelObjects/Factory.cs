/*
 * Creates TankView objects named TankView_ plus the vehicle id under a parent and keeps them in a
 * list; Cleanup drops entries that compare equal to null, which destroyed objects do.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LevelObjects
{
    public class Factory
    {
        public static readonly Factory Instance = new Factory();

        List<TankView> m_views = new List<TankView>();

        public TankView InstanceTankView(int iVehicleId, Transform parent)
        {
            TankView view = new GameObject("TankView_" + iVehicleId).AddComponent<TankView>();
            view.transform.SetParent(parent, false);
            m_views.Add(view);
            return view;
        }

        public void Cleanup()
        {
            m_views.RemoveAll(v => v == null);
        }
    }
}
