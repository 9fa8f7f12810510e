using UnityEngine;

public class JESniperWeaponBuyCrate : MonoBehaviour {
	public GameObject createPrefab;
	public GameObject location;
	private GameObject prefab;
	public UILabel title;
	public UILabel level;
	public UILabel description;
	public OnTriggerInteraction onActivated;
    public OnTriggerInteraction onCollected;
    public ButtonClicked collect;

	void Start()
	{
		if (this.collect != null)
		{
		    collect.OnFullButtonClick += Collect;
		}
    }

    void Collect(ButtonClicked sender, bool Clicked)
    {
        OnTriggerExtensions.Trigger(this.onCollected);
    }

	/// <summary>
	/// Stores item as the prefab and rebuilds the display at once.
	/// </summary>
	public void Activate(GameObject item, string title)
	{
		createPrefab = item;
		this.title.SafeSetText(title);
		OnEnable();
	}

	void OnEnable()
	{
		// The previous instance is hidden at once and destroyed before a new one is made.
		if(prefab != null)
		{
			prefab.SetActive(false);
			Destroy(prefab);
		}
		
		prefab = Instantiate(createPrefab) as GameObject;
		
		// Parented first, then the local pose is reset so it sits at location's origin at unit
		// scale.
		prefab.gameObject.transform.parent = location.transform;
		prefab.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
		
		prefab.gameObject.SetActive(true);

		OnTriggerExtensions.Trigger(this.onActivated);
	}
	
	void Update () {
	}
}
