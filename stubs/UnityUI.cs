// Stand-in for Unity's UI, its scene manager and TextMeshPro: only what src/ calls.
namespace UnityEngine.UI
{
    public class RawImage
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
