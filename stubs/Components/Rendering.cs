// Stand-in for Unity's 2D rendering types (Renderer, SpriteRenderer, LineRenderer, Sprite, Texture2D, Font): they keep their state, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private int m_SortingOrder;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private List<Vector3> m_Positions = new List<Vector3>();
        [SerializeField] private Color m_StartColor = Color.white;
        [SerializeField] private Color m_EndColor = Color.white;

        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public Color endColor { get { return m_EndColor; } set { m_EndColor = value; } }

        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                int count = Math.Max(0, value);
                while (m_Positions.Count > count) m_Positions.RemoveAt(m_Positions.Count - 1);
                while (m_Positions.Count < count) m_Positions.Add(Vector3.zero);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < m_Positions.Count) m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return index >= 0 && index < m_Positions.Count ? m_Positions[index] : Vector3.zero;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    // Pixels are really kept, row by row from the bottom left, as in Unity.
    public class Texture2D : Texture
    {
        private Color[] pixels;

        /// <summary>
        /// Unity's Texture2D has no parameterless constructor, but this stub adds one that makes a
        /// 256 by 256 texture.
        /// </summary>
        public Texture2D() : this(256, 256) { }

        public Texture2D(int width, int height)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture size must not be negative");
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
            {
                throw new ArgumentException(string.Format("Texture rectangle is out of bounds ({0} + {1} > {2} or {3} + {4} > {5})",
                    x, blockWidth, width, y, blockHeight, height));
            }
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null) throw new ArgumentNullException("colors");
            if (colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }

        // Uploads to the graphics card in Unity; nothing to do here.
        public void Apply() { }
    }

    public class Font : Object { }

    public class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect? m_Rect;

        // A blank sprite (a placeholder for an asset that has no file).
        public Sprite() { }

        /// <summary>
        /// The pivot is ignored in this stub, so only the texture and rect are kept, unlike Unity,
        /// which stores the pivot as the sprite's pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { m_Texture = texture, m_Rect = rect };
        }

        public Texture2D texture
        {
            get
            {
                if (ReferenceEquals(m_Texture, null)) m_Texture = new Texture2D(256, 256);
                return m_Texture;
            }
        }

        public Rect rect
        {
            get { return m_Rect ?? new Rect(0, 0, texture.width, texture.height); }
        }

        public Rect textureRect
        {
            get { return rect; }
        }
    }
}
