using UnityEngine;

public class JEOpenWebLink : MonoBehaviour {

    public ButtonClicked activationButton = null;
	public string link = "www.facebook.com/examplestudio";
	public string iosLink = "www.facebook.com/examplestudio";
	public string wpLink = "www.facebook.com/examplestudio";
    
	// Use this for initialization
	void Start () {
        activationButton.OnFullButtonClick += new ButtonClicked.NotificationStatus( NotificationStatus );
	}
	
    public void NotificationStatus ( ButtonClicked sender, bool Clicked )
        {
		NetworkReachability reachability = Application.internetReachability;
				if (reachability != NetworkReachability.NotReachable) {
						string escapedlink = WWW.EscapeURL (link);
			
#if UNITY_IPHONE
						 
			                	Application.OpenURL(iosLink);
#elif UNITY_METRO
						
					       	Application.OpenURL(wpLink); 
#else
			         	Application.OpenURL(link);
#endif
					}
        
    }
}
