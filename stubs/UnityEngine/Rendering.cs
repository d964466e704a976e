// Stand-in for UnityEngine's camera and rendering types: not Unity's code. Nothing is drawn; they
// keep their state, and the camera projects points between the screen and the world.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] bool m_orthographic;
        [SerializeField] float m_fieldOfView = 60;
        [SerializeField] internal float m_orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        public bool orthographic { get { return m_orthographic; } set { m_orthographic = value; } }
        public float fieldOfView { get { return m_fieldOfView; } set { m_fieldOfView = value; } }

        static float Aspect { get { return (float)Screen.s_width / Screen.s_height; } }

        /// The point at screen (x, y) in the camera's own space, at depth 1 (perspective) or on the
        /// camera's plane (orthographic).
        Vector3 ViewPoint(Vector3 screen)
        {
            float nx = screen.x / Screen.s_width * 2 - 1, ny = screen.y / Screen.s_height * 2 - 1;
            if (m_orthographic) return new Vector3(nx * m_orthographicSize * Aspect, ny * m_orthographicSize, 0);
            float h = (float)Math.Tan(m_fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(nx * h * Aspect, ny * h, 1);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 v = ViewPoint(position);
            Quaternion rot = transform.rotation;
            if (m_orthographic) return new Ray(transform.position + rot * v, rot * Vector3.forward);
            // The ray starts at the camera's position; Unity's starts on the near clipping plane,
            // which this camera does not have.
            return new Ray(transform.position, rot * v);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 v = ViewPoint(position);
            if (m_orthographic) v.z = position.z;
            else v = v * position.z;
            return transform.position + transform.rotation * v;
        }

        /// x and y in pixels, z the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float nx, ny;
            if (m_orthographic)
            {
                nx = v.x / (m_orthographicSize * Aspect);
                ny = v.y / m_orthographicSize;
            }
            else
            {
                float h = (float)Math.Tan(m_fieldOfView * 0.5f * Mathf.Deg2Rad);
                float z = Math.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
                nx = v.x / (z * h * Aspect);
                ny = v.y / (z * h);
            }
            return new Vector3((nx + 1) * 0.5f * Screen.s_width, (ny + 1) * 0.5f * Screen.s_height, v.z);
        }
    }

    public class Texture : Object
    {
    }

    public class Mesh : Object
    {
    }

    public class Material : Object
    {
        [SerializeField] Color m_color = Color.white;
        [SerializeField] Texture m_mainTexture;

        public Material()
        {
        }

        internal Material(Material source)
        {
            name = source.name;
            m_color = source.m_color;
            m_mainTexture = source.m_mainTexture;
        }

        public Color color { get { return m_color; } set { m_color = value; } }
        public Texture mainTexture { get { return m_mainTexture; } set { m_mainTexture = value; } }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_enabled = true;
        [SerializeField] Material m_material;
        bool m_ownMaterial;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

        /// As in Unity, reading it gives this renderer its own copy of a shared material.
        public Material material
        {
            get
            {
                if (!m_ownMaterial)
                {
                    m_material = m_material == null ? new Material() : new Material(m_material);
                    m_ownMaterial = true;
                }
                return m_material;
            }
            set
            {
                m_material = value;
                m_ownMaterial = false;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_mesh;

        public Mesh mesh
        {
            // Returns the assigned mesh itself; Unity's mesh getter gives the filter its own copy
            // the first time it is read, as Renderer.material does here.
            get { return m_mesh ?? (m_mesh = new Mesh()); }
            set { m_mesh = value; }
        }
    }

    public class TextMesh : Component
    {
        [SerializeField] string m_text = "";
        public string text { get { return m_text; } set { m_text = value; } }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_positions = new Vector3[2];
        [SerializeField] Color m_startColor = Color.white;
        [SerializeField] Color m_endColor = Color.white;
        [SerializeField] float m_startWidth = 1;
        [SerializeField] float m_endWidth = 1;

        public void SetColors(Color start, Color end)
        {
            m_startColor = start;
            m_endColor = end;
        }

        public void SetWidth(float start, float end)
        {
            m_startWidth = start;
            m_endWidth = end;
        }

        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
    }
}
