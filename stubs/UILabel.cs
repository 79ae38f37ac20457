// Stand-in for NGUI's label, not NGUI's own code: only the text that gameManager sets.
public class UILabel : UnityEngine.MonoBehaviour {
	public string text;
}
