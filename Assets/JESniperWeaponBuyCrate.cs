/*
 * Shows a chosen prefab inside a crate display. Activate stores the prefab and title and then
 * rebuilds the shown instance under location, firing onActivated. The collect button, hooked up in
 * Start, fires onCollected.
 */
using UnityEngine;

public class JESniperWeaponBuyCrate : MonoBehaviour {
	public GameObject createPrefab;
	public GameObject location;
	private GameObject itemInstance;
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
        this.onCollected.Trigger();
    }

	public void Activate(GameObject item, string title)
	{
		createPrefab = item;
		this.title.SafeSetText(title);
		// Called directly so the new prefab is shown even when the component is already enabled;
		// Unity also runs OnEnable on its own.
		OnEnable();
	}

	void OnEnable()
	{
		// The previous instance is hidden at once and destroyed before a new one is made.
		if(itemInstance != null)
		{
			itemInstance.SetActive(false);
			Destroy(itemInstance);
		}
		
		// createPrefab must be set, in the inspector or by Activate, before this runs. The copy is
		// placed at the parent's origin at unit scale.
		itemInstance = Instantiate(createPrefab) as GameObject;
		
		itemInstance.gameObject.transform.parent = location.transform;
		itemInstance.transform.localPosition = Vector3.zero;
		itemInstance.transform.localScale = Vector3.one;
		
		itemInstance.gameObject.SetActive(true);

		this.onActivated.Trigger();
	}
	
	void Update () {
	}
}
