// Stand-in for NGUI (UILabel)
public class UILabel : UIWidget {
	public string text = "";
}
