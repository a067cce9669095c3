/*
 * Fills one shared static list with inactive clones of a prefab, count copies per call. Repeated
 * calls keep adding, and nothing here takes items back out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BE
{
    /// <summary>
    /// Keeps inactive copies of prefabs ready for use.
    /// </summary>
    public static class BEObjectPool
    {
        static List<GameObject> items = new List<GameObject>();

        public static void AddPoolItem(GameObject prefab, int count)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject item = Object.Instantiate(prefab);
                item.SetActive(false);
                items.Add(item);
            }
        }
    }
}
