// Stand-in for Anima2D's sprite mesh: only its sorting order is kept.
using UnityEngine;

namespace Anima2D
{
    public class SpriteMeshInstance : Component
    {
        [SerializeField] private int m_SortingOrder;

        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }
}
