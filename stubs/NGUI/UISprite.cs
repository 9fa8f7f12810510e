// Stand-in for NGUI (UISprite)
public class UISprite : UIWidget {
	public string spriteName;
	public UIAtlas atlas;
}
