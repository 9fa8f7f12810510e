/*
 * Points each listed atlas's replacement at another atlas, then unloads unused assets. With
 * runBeforeLevelLoad set, Awake only stores the instance in a static slot, and the swap waits for
 * RunBeforeLevelSwitch, which runs it once and then clears the slot.
 */
using System;
using UnityEngine;

public class JEAtlasSwitcher : MonoBehaviour
{
    [Serializable]
    public class AtlasRef
    {
        public UIAtlas CurrentAtlas;
        public UIAtlas ReplacementAtlas;
    }

    public AtlasRef[] atlasChanges;
    public bool runBeforeLevelLoad;

    private static JEAtlasSwitcher switcher = null;

	void Awake ()
	{
        if (runBeforeLevelLoad)
        {
            switcher = this;
            return;
        }

        Run();
	}

    public static void RunBeforeLevelSwitch()
    {
        if(switcher != null)
        {
            switcher.Run();
        }

        switcher = null;
    }

    public void Run()
    {
        foreach (var atlasChange in atlasChanges)
        {
            atlasChange.CurrentAtlas.replacement = atlasChange.ReplacementAtlas;
        }

        Resources.UnloadUnusedAssets();
    }
}
