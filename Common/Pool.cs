/*
 * Recycles GameObjects instantiated from one Resources prefab. InitPool creates them inactive,
 * binds them under a holder object and queues them, and GetPool activates the next one and binds
 * it under an offset object. DestroyPool moves every child of the offset object back into the
 * queue and under the holder. InitPool must run first, since it alone sets both parent objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    public class Pool
    {
        public void InitPool(GameObject offsetObj, GameObject bindObj, string path, int num)
        {
            // Skips when the queue already holds num or more objects. Otherwise it creates num
            // more rather than the difference, so 3 queued and num 5 give 8.
            if (PoolList.Count >= num)
                return;

            OffsetObj = offsetObj;
            PoolObj = bindObj;

            GameObject resObject = (GameObject)Resources.Load(path);
            for (int i = 0; i < num; i++)
            {
                //创建
                GameObject new_object = GameObject.Instantiate(resObject);
                new_object.SetActive(false);
                PoolList.Enqueue(new_object);
                Helper.Bind(PoolObj.transform, new_object);
            }
        }

        /// <summary>
        /// Dequeue throws on an empty queue; the pool never grows on demand.
        /// </summary>
        public GameObject GetPool()
        {
            GameObject pool = PoolList.Dequeue();

            pool.SetActive(true);
            Helper.Bind(OffsetObj.transform, pool);

            return pool;
        }

        public void DestroyPool()
        {
            if (OffsetObj == null)
                return;
            // Always takes child 0 and counts on the rebinding below to move it away, so the loop
            // ends once OffsetObj is empty. Every child there is queued, whether or not it came
            // from this pool.
            while (OffsetObj.transform.childCount != 0)
            {
                Transform pool = OffsetObj.transform.GetChild(0);
                PoolList.Enqueue(pool.gameObject);
                pool.gameObject.SetActive(false);
                Helper.Bind(PoolObj.transform, pool.gameObject);
            }
        }

        GameObject OffsetObj = null;
        GameObject PoolObj = null;
        Queue<GameObject> PoolList = new Queue<GameObject>();
    }

}
