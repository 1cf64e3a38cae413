using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utils.GameObjects
{
    // Items under a container, handed out and given back; a clone is made when none is free.
    public class GameObjectPool<T> where T : GameObjectPoolItem
    {
        public bool isUI;

        private Transform container;

        private T template;

        private readonly List<T> freeItems = new List<T>();

        private readonly List<T> releasedItems = new List<T>();

        // A copy, so that items given back while it is walked leave no gaps.
        public List<T> ReleasedItems
        {
            get { return new List<T>(releasedItems); }
        }

        public void Init(Transform container)
        {
            this.container = container;
            foreach (T item in container.GetComponentsInChildren<T>(true))
            {
                template = item;
                Add(item);
            }
        }

        public T GetItem()
        {
            T item;
            if (freeItems.Count > 0)
            {
                item = freeItems[freeItems.Count - 1];
                freeItems.RemoveAt(freeItems.Count - 1);
            }
            else
            {
                item = UnityEngine.Object.Instantiate(template.gameObject).GetComponent<T>();
                item.transform.SetParent(container, !isUI);
            }
            item.returnToPool = Return;
            releasedItems.Add(item);
            item.gameObject.SetActive(true);
            return item;
        }

        public void ClearPoolItems()
        {
            foreach (T item in ReleasedItems)
            {
                item.ReturnObjectToPool();
            }
        }

        private void Add(T item)
        {
            item.gameObject.SetActive(false);
            freeItems.Add(item);
        }

        private void Return(GameObjectPoolItem item)
        {
            if (releasedItems.Remove((T)item))
            {
                Add((T)item);
            }
        }
    }

    public class GameObjectPoolItem : MonoBehaviour
    {
        internal Action<GameObjectPoolItem> returnToPool;

        public void ReturnObjectToPool()
        {
            gameObject.SetActive(false);
            if (returnToPool != null)
            {
                returnToPool(this);
            }
        }
    }
}
