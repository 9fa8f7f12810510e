using UnityEngine;
using Assets.Scripts.System.Security;

// A shared tag object; its simple tag holds the identity, callers copy or alias it.
public class JETag : MonoBehaviour
{
	public JETagSimple simple = new JETagSimple();

	// A tag identity (idx, name) with two flags saved by idx; idx below 0 is the empty tag.
	[System.Serializable]
	public class JETagSimple
	{
		public int idx = -1;
		public string name;

		public bool IsSet { get { return Read("JETag"); } }

		public bool hasNotification { get { return Read("JETagNotification"); } }

		public void Set(bool value)
		{
			Write("JETag", value);
		}

		public void SetNotification(bool value)
		{
			Write("JETagNotification", value);
		}

		// Copies the identity only; the saved flags are not touched.
		public void Copy(JETagSimple other)
		{
			idx = other == null ? -1 : other.idx;
			name = other == null ? null : other.name;
		}

		bool Read(string prefix)
		{
			return idx >= 0 && JEDataAccess.GetBool(prefix + idx, false);
		}

		void Write(string prefix, bool value)
		{
			if(idx >= 0) JEDataAccess.SetBool(prefix + idx, value);
		}

		public override string ToString()
		{
			return name + "(" + idx + ")";
		}
	}
}
