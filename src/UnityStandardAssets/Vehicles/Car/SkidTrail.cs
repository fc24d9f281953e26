using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class SkidTrail : MonoBehaviour
    {
        // A script that destroys the trail object after a delay
        // once it is no longer attached below its parent.
        [SerializeField] private float m_PersistTime; // how long the trail will stay after it's completed


        private IEnumerator Start()
        {
            while (true)
            {
                yield return null;

                // The trail counts as finished once its parent has no parent of its own; it then
                // stays m_PersistTime seconds before removal.
                if (transform.parent.parent == null)
                {
                    Destroy(gameObject, m_PersistTime);
                }
            }
        }
    }
}
