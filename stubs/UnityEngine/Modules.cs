// The Unity stand-in's other namespaces.
namespace UnityEngine.UI
{
    /// <summary>
    /// Unity clamps Slider.value to its range, but this field is not clamped.
    /// </summary>
    public class Slider : Component { public float value; }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Component { public float pointLightOuterRadius, pointLightInnerRadius; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.active };
    }
}

namespace UnityEngine.Events { }
