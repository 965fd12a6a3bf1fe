// Stand-in for DTT's pooled scroll rect (DTT.ScrollRectExtensions): on start it makes one element
// from its element prefab for each item of _scrollListData and calls Setup(index, list); no pooling
// or scrolling.
using System.Collections.Generic;
using UnityEngine;

namespace DTT.ScrollRectExtensions
{
    public abstract class PooledScrollRectElement<TData> : MonoBehaviour
    {
        public abstract void Setup(int placement, List<TData> allData);
    }

    public class PooledScrollRect<TData, TElement> : MonoBehaviour where TElement : PooledScrollRectElement<TData>
    {
        public TElement elementPrefab;
        protected List<TData> _scrollListData;

        void Start()
        {
            for (int i = 0; i < _scrollListData.Count; i++)
            {
                var element = ((GameObject)Instantiate(elementPrefab.gameObject)).GetComponent<TElement>();
                element.transform.SetParent(transform, false);
                element.Setup(i, _scrollListData);
            }
        }
    }
}
