// Stand-in for TextMesh Pro's UI text: a component that holds its text; nothing is drawn.
namespace TMPro {
	public class TextMeshProUGUI : UnityEngine.Behaviour { public string text = ""; }
}
