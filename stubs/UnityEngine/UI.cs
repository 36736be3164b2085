// Stand-in for Unity's uGUI (UnityEngine.UI): a Text component that keeps its string and material.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        Material mat;
        public string text { get; set; } = "";
        public Material material => mat ??= new Material { name = "Default UI Material" };
    }
}
