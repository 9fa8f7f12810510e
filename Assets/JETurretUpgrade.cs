/*
 * Holds per-level turret stats and pushes them onto each level's turret while editing, and
 * research upgrades scale those turrets' live values when enabled. OnValidate walks infos in order
 * and compares each level with the one before it. That fills the level's read-only percentages,
 * DPS and damage estimate, and then the stats are copied to the turret.
 */
using UnityEngine;

public class JETurretUpgrade : MonoBehaviour {
	public Globals.TargetType[] TargetTypes;

	public bool useZoneDamage = true;
	
	
	public float degreeDifferenceBeforeFiring = 15f;
	public bool OnlyRotationAroundYAxis = true;
	
	
	public float hitChance = .85f;
	public float checkTargetFrequency = .5f;
	public float sizeRadius = 1.5f;
	public float wakeUpTime = 1f;
	
	
	

	private int targetTypes;
	public float sleepTimer;
	
	
	
	public LevelInfo[] infos;
	public UpgradeInfo[] researchUpgrades;

	private void OnEnable()
	{
		if(researchUpgrades!=null)
		{
			foreach(UpgradeInfo info in researchUpgrades)
				info.Apply(infos);
		}
	}


	void OnValidate () {
		if(infos==null || infos.Length == 0)
			return;
		// last starts as the first entry, so level 0 is compared with itself and its percentages
		// come out 0.
		LevelInfo last = infos[0];
		foreach(LevelInfo info in infos)
		{
			// An entry is skipped when it or the previous entry has no turret, but it still
			// becomes last.
			if(info.turret != null && last.turret != null)
			{
				// Change is relative to the newer value: damage 3 then 4.5 gives (4.5-3)/4.5*100 =
				// 33.3.
				info.damageIncrease = (info.damage-last.damage)/info.damage*100;
				info.reloadDecrease = (info.reloadTime-last.reloadTime)/info.reloadTime *100; 
				info.sightIncrease = (info.sightRange - last.sightRange)/info.sightRange * 100;
				
				if(info.reloadTime>0.0001f)
					info.DPS = info.damage/info.reloadTime;
				else
					info.DPS = 0f;
				
				// With sightRange 10, distance is 18 and hits 7.2; damage 4.5 over reload 1.1
				// gives DPS about 4.09, so standardDamage is about 29.5.
				float estimatedDistance = info.sightRange*2*.9f; //90% of sight is useage
				float estimatedHits = estimatedDistance/2.5f; //each step we make, the further we move, the more off we are when we save our target..
				//i think 2.5 is about the average what we should be
				
				info.standardDamage = estimatedHits*info.DPS;
				
				info.turret.TargetTypes = TargetTypes;
				
				info.turret.useZoneDamage = useZoneDamage;
				info.turret.damage = info.damage;
				info.turret.reloadTime = info.reloadTime;
				info.turret.sightRange = info.sightRange;
				info.turret.turnSpeed = info.turnSpeed;
			}
			last = info;
		}
	}
	
	[System.Serializable]
	public class UpgradeInfo
	{
		[Tooltip("Not yet implemented")]
		public Turret affectSpecificTurret;
		
		[ShowOnly]
		public bool applied;
		
		
		public JEResearchTrigger.ResearchTrigger researchTrigger;
		
		public bool affectAll = true;
		
		public float sightIncrease = 1.01f;
		public float reloadTimeIncrease = .9f;
		public float damageIncrease = 1.01f;
		
		
		/// <summary>
		/// Exits until the research completes and sets applied only under affectAll, so each
		/// upgrade scales turrets at most once and does nothing without affectAll.
		/// </summary>
		public void Apply(LevelInfo[] infos)
		{
			if(applied)
				return;
			if(!researchTrigger.IsCompleted())
				return;
			if(affectAll)
			{
				foreach(LevelInfo info in infos)
				{
					if(info.turret!=null)
					{
						info.turret.damage *= damageIncrease;
						info.turret.sightRange *= sightIncrease;
						info.turret.reloadTime *= reloadTimeIncrease;
					}
				}
				
				applied = true;
			}
		}
	}
	
	[System.Serializable]
	public class LevelInfo
	{
		public Turret turret;
		
		public float sightRange = 10f;
		public float damage = 4.5f;
		public float reloadTime = 1.1f;
		public float turnSpeed = 1.1f;
		
		[ShowOnly]
		public float sightIncrease;
		[ShowOnly]
		public float damageIncrease;
		[ShowOnly]
		public float reloadDecrease;
		[ShowOnly]
		public float DPS;
		[ShowOnly]
		public float standardDamage;
		
		
	}
	
}
